// Replacement for NGUI's UIGrid and UITable: Reposition lays the children out cell by cell; repositionNow does it on the next Update.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive;
    public bool repositionNow;
    public OnReposition onReposition;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Rows of maxPerLine cells (one row if 0), left to right and downwards.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
        if (onReposition != null) onReposition();
    }
}

public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Active children in rows of columns cells (one row if 0); each cell is as large as the widgets under its child.
    public void Reposition()
    {
        float x = 0f, y = 0f, rowHeight = 0f;
        int column = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            Rect r = NGUIMath.WidgetRect(child, child);
            child.localPosition = new Vector3(x + padding.x - r.xMin, y - padding.y - r.yMax, child.localPosition.z);
            x += r.width + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, r.height + padding.y * 2f);
            if (++column != columns) continue;
            column = 0;
            x = 0f;
            y -= rowHeight;
            rowHeight = 0f;
        }
    }
}
