// Stand-in for NGUI's UIGrid and UITable: they lay their children out (grid: one row of NGUI's default 200-unit cells;
// table: active children in cells sized by their widgets), on start and on the next update after being enabled, then
// switch themselves off.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }

    void Start() { Reposition(); enabled = false; }
    void Update() { Reposition(); enabled = false; }

    public void Reposition()
    {
        int x = 0;
        foreach (Transform t in NGUITools.ChildList(transform, false))
            t.localPosition = new Vector3(200f * x++, 0f, t.localPosition.z);
    }
}

public class UITable : MonoBehaviour
{
    public int columns;

    void Start() { Reposition(); enabled = false; }
    void LateUpdate() { Reposition(); enabled = false; }

    // Rows go down; each column is as wide as its widest cell and each row as tall as its tallest.
    public void Reposition()
    {
        List<Transform> list = NGUITools.ChildList(transform, true);
        int n = list.Count, rows = columns > 0 ? (n + columns - 1) / columns : 1, cols = columns > 0 ? columns : n;
        var min = new Vector2[n];
        var size = new Vector2[n];
        var colWidth = new float[cols];
        var rowHeight = new float[rows];
        for (int i = 0; i < n; i++)
        {
            Bounds(list[i], out min[i], out Vector2 max);
            size[i] = max - min[i];
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size[i].x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size[i].y);
        }
        float xOffset = 0f, yOffset = 0f;
        for (int i = 0; i < n; i++)
        {
            int c = i % cols;
            if (c == 0 && i > 0) { xOffset = 0f; yOffset += rowHeight[i / cols - 1]; }
            Transform t = list[i];
            t.localPosition = new Vector3(xOffset - min[i].x, -yOffset - (min[i].y + size[i].y), t.localPosition.z);
            xOffset += colWidth[c];
        }
    }

    // The rectangle covered by the widgets of a child, in the table's space (scaled by the child).
    static void Bounds(Transform t, out Vector2 min, out Vector2 max)
    {
        min = new Vector2(float.MaxValue, float.MaxValue);
        max = new Vector2(float.MinValue, float.MinValue);
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = t.InverseTransformPoint(w.transform.TransformPoint(corner));
                p = Vector3.Scale(p, t.localScale);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
        if (min.x > max.x) min = max = Vector2.zero;
    }
}
