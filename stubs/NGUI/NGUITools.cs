// Stand-in for NGUI's NGUITools and NGUIMath helpers that the game calls.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // A copy of the prefab as a child of parent, at the parent's origin.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    // The children that a grid or table lays out, in order.
    internal static List<Transform> ChildList(Transform t, bool onlyActive)
    {
        var list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
            if (!onlyActive || t.GetChild(i).gameObject.activeSelf) list.Add(t.GetChild(i));
        return list;
    }
}

public static class NGUIMath
{
    public static int RepeatIndex(int val, int max)
    {
        if (max < 1) return 0;
        while (val < 0) val += max;
        while (val >= max) val -= max;
        return val;
    }
}
