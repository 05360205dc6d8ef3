// Stand-in for NGUI (the UI plug-in), which can't be had here: UIGrid, UIEventListener, NGUITools and UI2DSprite,
// with only the members that src/ and the example call.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth, cellHeight;

    // The grid lays its children out once when it starts.
    void Start()
    {
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        return new List<Transform>(transform.children);
    }

    // Row by row, maxPerLine children a row, each cell cellWidth right of and cellHeight below the last.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
            list[i].position = transform.position + new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.position = parent.transform.position;
        return go;
    }

    // Object.Destroy unparents it at once, so that the parent's child list no longer holds it.
    public static void Destroy(GameObject go)
    {
        Object.Destroy(go);
    }
}

public class UI2DSprite : MonoBehaviour
{
    public int depth, width, height;
    public Sprite sprite2D;
}
