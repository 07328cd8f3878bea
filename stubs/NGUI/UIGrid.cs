// Stand-in for NGUI's UIGrid and UIWidget, and the game's UIGridCenter: lay out a container's children. UIGrid places
// them in cells from the top left (maxPerLine to a line, 0 = one line); UIGridCenter places them in a row centred on
// the container. Reposition() lays out at once; repositionNow lays out on the next frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI's UIWidget is a drawn widget with size, depth and colour; this stub keeps only the Pivot
/// enum.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = Children(transform, hideInactive);
        for (int i = 0; i < list.Count; i++)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
            int x = arrangement == Arrangement.Horizontal ? a : b, y = arrangement == Arrangement.Horizontal ? b : a;
            list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
        }
    }

    void Update() { if (repositionNow) Reposition(); }

    internal static List<Transform> Children(Transform t, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
            if (!activeOnly || t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
        return list;
    }
}

public class UIGridCenter : MonoBehaviour
{
    public float cellWidth = 100f;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = UIGrid.Children(transform, true);
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(cellWidth * (i - (list.Count - 1) / 2f), list[i].localPosition.y, list[i].localPosition.z);
    }

    void Update() { if (repositionNow) Reposition(); }
}
