/*
 * Base for components that switch the children of a parent according to an index. What on and off
 * mean for a child is left to UpdateChild in a subclass. Setting index clamps it, has
 * UpdateFromIndex compute each child's state, and then stores it. Reading index does not reapply
 * anything.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class UISwitchBase : MonoBehaviour
{
    public enum MODE
    {
        SELECT_ONE,
        DISPLAY_COUNT,
        HIDE_COUNT
    }

    [Tooltip("应用的父对象, 默认为自身")]
    public Transform parent;
    [Tooltip("比较模式,SELECT_ONE = 显示等于index 的子节点,\n DISPLAY_COUNT = 显示指定数量的子节点,\n HIDE_COUNT = 隐藏指定数量的子节点")]
    public MODE mode;
    [SerializeField]
    int _index = 0;
    [Tooltip("是否翻转序号,适合反向改变子节点的状态,比如格斗游戏中左右两边方向不同的条")]
    public bool isReverse = false;

    public abstract void UpdateChild(Transform child, bool state);

    void Awake()
    {
        if (parent == null)
        {
            parent = this.transform;
        }
    }

    /// <summary>
    /// 游标
    /// </summary>
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            // SELECT_ONE picks a single child, so its highest index is childCount - 1. The count
            // modes allow childCount so that every child can be switched. With no children the
            // value ends at 0.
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

    /// <summary>
    /// 获取最大游标值
    /// </summary>
    /// <returns></returns>
    public int GetMaxIndex()
    {
        return parent.childCount;
    }


    /// <summary>
    /// 根据游标计算每个子节点的状态并交给 UpdateChild 处理
    /// </summary>
    /// <param name="value"></param>
    protected void UpdateFromIndex(int value)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            bool isChildActive = false;

            // With isReverse, loop position i maps to the child counted from the end, so
            // DISPLAY_COUNT 2 over five children turns on the last two.
            var child = parent.GetChild(isReverse ? parent.childCount - 1 - i : i);

            switch (mode)
            {
                case MODE.SELECT_ONE:
                    isChildActive = i == value;
                    break;
                case MODE.HIDE_COUNT:
                    // With five children and value 3, HIDE_COUNT turns on positions 3 and 4, while
                    // DISPLAY_COUNT turns on positions 0 to 2.
                    isChildActive = i >= value;
                    break;
                case MODE.DISPLAY_COUNT:
                    isChildActive = i < value;
                    break;
            }//end switch MODE

            UpdateChild(child, isChildActive);

        }//endfor childrenEach

    }



}//end class
