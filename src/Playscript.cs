using UnityEngine;

public class Playscript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Shakes up to 0.02 units on x and y for eight seconds.
        iTween.ShakePosition(
           gameObject,
           new Vector3(0.02f, 0.02f),
            8);
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseDown()
    {
        Application.LoadLevel("Man1");
    }
}
