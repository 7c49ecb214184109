/*
 * Turns the children of a parent on or off from an index, in edit mode too. The mode decides which
 * positions count as on, and the action decides how that shows: active state, scale, or index 1/0
 * on a UIFrameIndex or UIColorIndex component. Setting index clamps it, reapplies every child and
 * then stores it. Helpers return a child's world position by index, the first active child, and
 * the child count.
 */
using UnityEngine;

/// <summary>
/// 通过操作transform下的子物体来显示或隐藏（需要手动绑定）
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("UI/Behavior/SwitchChild")]
public class UISwitchChild : MonoBehaviour
{

    public enum MODE
    {
        SELECT_ONE, DISPLAY_COUNT, HIDE_COUNT
    }
    public enum ACTION
    {
        OBJECT_ACTIVE, FRAME_INDEX, COLOR_INDEX, SCALE_ZERO
    }


    [Tooltip("应用的父对象, 默认为自身")]
    public Transform parent;
    [Tooltip("比较模式,SELECT_ONE = 显示等于index 的子节点,\n DISPLAY_COUNT = 显示指定数量的子节点,\n HIDE_COUNT = 隐藏指定数量的子节点")]
    public MODE mode;
    [Tooltip("比较模式,OBJECT_ACTIVE = 显示或隐藏,\n FRAME_INDEX = 设置 FRAME_INDEX 的值")]
    public ACTION action;
    [SerializeField] int _index = 0;
    [Tooltip("是否翻转序号,适合反向改变子节点的状态,比如格斗游戏中左右两边方向不同的条")]
    public bool isReverse = false;

    void Awake()
    {
        if (parent == null)
        {
            parent = this.transform;
        }
    }



    /// <summary>
    /// 切换子节点 "游标" 该属性无法在Inspector 中实时刷新要使用弹出框修改值
    /// </summary>
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            // SELECT_ONE allows 0 to childCount - 1. The count modes allow 0 to childCount so that
            // every child can be switched.
            int maxIndex = mode == MODE.SELECT_ONE ? parent.childCount - 1 : parent.childCount;

            if (value > maxIndex)
            {
                value = maxIndex;
            }

            if (value < 0)
            {
                value = 0;
            }

            UpdateFromIndex(value);

            _index = value;
        }
    }

    public Vector3 GetChildPosition(int index)
    {
        // Clamps to a valid child and applies isReverse the same way UpdateFromIndex does, so
        // index 0 with isReverse returns the last child's world position.
        int maxIndex = parent.childCount - 1;

        if (index > maxIndex)
        {
            index = maxIndex;
        }

        if (index < 0)
        {
            index = 0;
        }
        Transform childTransform = parent.GetChild(isReverse ? maxIndex - index : index);
        Vector3 pos = Vector3.zero;
        if (childTransform)
        {
            pos = childTransform.position;
        }
        return pos;
    }


    /// <summary>
    /// 获取当前的子节点
    /// </summary>
    /// <returns></returns>
    [System.Obsolete]
    public GameObject GetCurrentChild()
    {
        //只匹配 0 - 1 和  1 状态
        int currentChildIndex = 0;
        // Maps the index to the child at the boundary: the last shown child for DISPLAY_COUNT, the
        // first shown for HIDE_COUNT, and the selected one for SELECT_ONE. isReverse is not
        // applied, and the search runs over the children of this component's own transform.
        switch (mode)
        {
            case MODE.DISPLAY_COUNT:
                currentChildIndex = this._index - 1;
                break;
            case MODE.HIDE_COUNT:
                currentChildIndex = this._index - 0;
                break;
            case MODE.SELECT_ONE:
                currentChildIndex = this._index;
                break;
        }

        foreach (Transform cTransform in this.transform)
        {
            if (cTransform.GetSiblingIndex() == currentChildIndex)
            {
                return cTransform.gameObject;
            }
        }
        return null;

    }

    public Transform GetActiveChild()
    {
        // Returns the first child in sibling order whose own active flag is set, or null if there
        // is none. SCALE_ZERO does not change active flags.
        foreach (Transform cTransform in this.transform)
        {
            if (cTransform != null && cTransform.gameObject.activeSelf)
            {
                return cTransform;
            }
        }
        return null;

    }


    /// <summary>
    /// Returns childCount in every mode, whereas under SELECT_ONE the index setter's upper bound is
    /// one less.
    /// </summary>
    public int GetMaxIndex()
    {
        return parent.childCount;
    }


    /// <summary>
    /// 改变子节点
    /// </summary>
    /// <param name="value"></param>
    private void UpdateFromIndex(int value)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            bool isChildActive = false;

            var child = parent.GetChild(isReverse ? parent.childCount - 1 - i : i);

            switch (mode)
            {
                case MODE.SELECT_ONE:
                    isChildActive = i == value;
                    break;
                case MODE.HIDE_COUNT:
                    isChildActive = i >= value;
                    break;
                case MODE.DISPLAY_COUNT:
                    isChildActive = i < value;
                    break;
            }//end switch MODE

            switch (action)
            {
                case ACTION.OBJECT_ACTIVE:
                    child.gameObject.SetActive(isChildActive);
                    break;
                case ACTION.SCALE_ZERO:
                    // Scale is set to exactly one when on, so any other local scale on the child
                    // is replaced.
                    child.transform.localScale = isChildActive ? Vector3.one : Vector3.zero;
                    break;
                case ACTION.FRAME_INDEX:
                    // Children without the component are skipped. Those that have it get 1 when on
                    // and 0 when off.
                    var frame = child.GetComponent<UIFrameIndex>();
                    if (frame)
                    {
                        frame.index = isChildActive ? 1 : 0;
                    }
                    break;
                case ACTION.COLOR_INDEX:
                    var colorIndex = child.GetComponent<UIColorIndex>();
                    if (colorIndex)
                    {
                        colorIndex.index = isChildActive ? 1 : 0;
                    }
                    break;
            }
        }//endfor childrenEach

    }
}
