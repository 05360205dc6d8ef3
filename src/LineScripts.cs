using UnityEngine;

public class LineScripts : MonoBehaviour
{
    // The segment's centre, where PlayMainScripts puts it back after each new segment.
    public Vector3 vitri;
}
