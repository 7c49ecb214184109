/*
 * Extension methods on Transform for destroying, reading and reordering its children.
 */
using UnityEngine;
using System.Collections.Generic;
public static class TranformExtend 
{    
    public static void DestroyChildren(this Transform transform) {

        var count = transform.childCount;
        // Object.Destroy defers removal to the end of the frame, so childCount and forward indices
        // stay valid during the loop.
        for (int i = 0; i < count; ++i) {
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }
    public static void DestroyChildrenImmediate(this Transform transform) {

        // DestroyImmediate removes the child at once, so the loop runs backward to keep the
        // remaining indices valid.
        for (int i = transform.childCount - 1; i >= 0; --i) {
            Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
    public static Transform GetLastChild(this Transform transform) {

        if (transform.childCount <= 0) return null;
        return transform.GetChild(transform.childCount - 1);
    }
    public static Transform GetFirstChild(this Transform transform)
    {

        // GetChild(0) throws on a transform with no children, whereas GetLastChild returns null.
        return transform.GetChild(0);
    }
    public static void SortChildrenByName(this Transform transform, bool reverse = false) {

        // Children are copied first because SetSiblingIndex reorders them, which would disturb
        // enumeration.
        var list = new List<Transform>();
        foreach (Transform child in transform) {
            list.Add(child);
        }
        // Multiplying by -1 flips the comparison to give descending order.
        list.Sort((a, b) => a.name.CompareTo(b.name) * (reverse ? -1 : 1));
        for (int i = 0; i < list.Count; i++) {
            list[i].SetSiblingIndex(i);
        }
    }
}
