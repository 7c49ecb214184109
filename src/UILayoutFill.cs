/*
 * Fills this object in Awake with copies of a prefab, so a layout starts with maxCount cells. With
 * no prefab set, the first child becomes the template and counts toward the total. Clones lose
 * their "(Clone)" suffix and are parented without keeping world position.
 */
#pragma warning disable 0618,0168
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[DefaultExecutionOrder(-1)]
public class UILayoutFill : MonoBehaviour
{
    public GameObject prefab;
    [Tooltip("填充Cell的最大数量")]
    public int maxCount = 8;

    void Awake()
    {
        int count = maxCount;

        if (prefab == null)
        {
            prefab = transform.GetChild(0).gameObject;
            count -= 1;
        }
        if (prefab == null)
        {
            Debug.LogError("Need set a prefab Gameobject for" + gameObject.name);
            return;
        }

        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(prefab);
            go.name = go.name.Replace("(Clone)", "");
            go.transform.SetParent(transform, false);
        }
    }
}
