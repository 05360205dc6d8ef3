using UnityEngine;

public class Countime : MonoBehaviour
{
    // Seconds left in the level; PlayMainScripts sets it and takes from it.
    public static float time;

    // Update is called once per frame
    void Update()
    {
        // deltaTime is game time, so the count stands still while paused.
        time -= Time.deltaTime;
    }
}
