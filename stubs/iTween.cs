// Stand-in for iTween (the tweening plug-in), ShakePosition only: the target jitters by up to the amount for the
// time given, then goes back; a new shake on the same object replaces the running one.
using UnityEngine;

public class iTween : MonoBehaviour
{
    static readonly System.Random jitter = new System.Random();
    Vector3 home, amount;
    float left;

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        iTween shake = target.GetComponent<iTween>();
        if (shake == null)
        {
            shake = target.AddComponent<iTween>();
            shake.home = target.transform.position;
        }
        shake.amount = amount;
        shake.left = time;
    }

    void Update()
    {
        left -= Time.deltaTime;
        transform.position = home;
        if (left > 0)
            transform.position += new Vector3(Jitter(amount.x), Jitter(amount.y), Jitter(amount.z));
    }

    static float Jitter(float most)
    {
        return (float)(jitter.NextDouble() * 2 - 1) * most;
    }
}
