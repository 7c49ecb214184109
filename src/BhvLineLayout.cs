/*
 * Arranges the first count children, in sibling order, along direction at gridSize spacing around
 * this object's world position and deactivates the rest; the layout is rebuilt only when count is
 * assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BhvLineLayout : MonoBehaviour
{
    [SerializeField]
    int _count = 0;
    /// <summary>
    /// 布局元素个数
    /// </summary>
    public int count
    {
        get
        {
            return _count;
        }
        set
        {
            // The value is clamped to 0..childCount; editing _count in the inspector does not call
            // UpdateLayout.
            _count = Mathf.Clamp(value, 0, transform.childCount);
            UpdateLayout();
        }
    }

    /// <summary>
    /// 元素间隔
    /// </summary>
    public float gridSize = 1;

    /// <summary>
    /// 布局方向，若方向为(-1,0,0) 则代表元素位置为X 轴正方向
    /// </summary>
    public Vector3 direction = Vector3.right;
    /// <summary>
    /// 基准点位置，若值在(0,1)之间，代表元素向direction的反方向偏移，若值为0.5，则代表正好平分布局
    /// </summary>
    public float pivot = 0.5f;


    void UpdateLayout()
    {
        int index = 0;
        //隐藏多余元素
        foreach (Transform child in transform)
        {
            if (child.GetSiblingIndex() >= count)
            {
                child.gameObject.SetActive(false);
            }
            else
            {
                child.gameObject.SetActive(true);
            }
        }
        //布局
        float c = Mathf.FloorToInt(pivot * count);
        if (count % 2 == 0)
            c -= 0.5f;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                // Sets the world position and uses direction as a world-space vector.
                child.position = transform.position +
                    direction.normalized * gridSize * (index - c);
                index++;
            }
        }
    }

}
