/*
 * Turns each child of this object into a clickable tab, with the child's order as its tab index. A
 * click goes through one shared handler that records curIndex, raises onTabChange, refreshes every
 * child's look and then calls the OnButtonDown hook. Subclasses decide what selected and
 * unselected look like through UpdateTabState. Init is not a Unity message, so nothing is shown or
 * bound until a caller runs it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public abstract class UIBaseTab : MonoBehaviour
{
    /// <summary>
    /// 改变选项卡的事件
    /// </summary>
    [Serializable]
    public class TabChangeEvent : UnityEvent<int> { };

    [Serializable]
    public class TabUpdateEvent : UnityEvent<GameObject, bool> { };

    /// <summary>
    /// 改变选项卡的事件
    /// </summary>
    public TabChangeEvent onTabChange;

    /// <summary>
    /// 当前索引
    /// </summary>
    public int curIndex = 0;

    public virtual void Init()
    {
        _UpdateTab(curIndex);
        UpdateBindEvent();
    }

    /// <summary>
    /// 更新事件绑定
    ///为每一个孩子对象绑定一个Button组件，并且添加监听事件，监听按钮按下的事件
    /// </summary>
    protected void UpdateBindEvent()
    {
        var index = 0;
        foreach (Transform trans in this.transform)
        {
            //获取或添加Button组件
            Button btn = trans.GetComponent<Button>();
            if (btn == null)
            {
                btn = trans.gameObject.AddComponent<Button>();
            }
            //绑定事件
            btn.onClick.RemoveAllListeners();
            // Old listeners are cleared just above, so rebinding does not stack handlers. The
            // sibling index is read at click time, so moving a child changes which tab it selects.
            btn.onClick.AddListener(() =>
            {
                this._OnButtonDown(btn.transform.GetSiblingIndex());
            });
            index++;
        }
    }

    private void _OnButtonDown(int index)
    {
        // An out-of-range request snaps to the first or last child: with 4 children, NextTab from
        // 3 asks for 4, which clamps to 3, equals curIndex and does nothing.
        index = Mathf.Clamp(index, 0, this.transform.childCount - 1);
        //不同时才注销
        if (this.curIndex != index)
        {
            //设置属性
            this.curIndex = index;
            //事件
            onTabChange.Invoke(index);

            //更新可视界面
            _UpdateTab(index);

            //控件重载事件
            OnButtonDown(index);
        }
    }

    //外置的控制按钮sele
    public void ToggleTab(int index)
    {
        _OnButtonDown(index);
    }

    //外置的下一个
    public void NextTab()
    {
        ToggleTab(curIndex + 1);
    }

    //外置的上一个
    public void BackTab()
    {
        ToggleTab(curIndex - 1);
    }

    //外置的强行刷新
    public void ForceUpdateDisplay(int index)
    {
        // Redraws the children for index without touching curIndex or raising any event.
        _UpdateTab(index);
    }

    #region 更新可视界面
    /// <summary>
    /// 更新Tab，修改Tab内孩子对象的状态
    /// </summary>
    /// <param name="index"></param>
    void _UpdateTab(int index)
    {
        //遍历切换面板，通常面板多于按钮
        foreach (Transform trans in this.transform)
        {
            //是目标切换的面板
            if (index == trans.GetSiblingIndex())
            {
                //更新面板状态
                this.UpdateTabState(trans.gameObject, true);
            }
            else
            {
                this.UpdateTabState(trans.gameObject, false);
            }
        }
    }
    protected abstract void UpdateTabState(GameObject obj, bool isSelected);

    #endregion

    public virtual void OnButtonDown(int index)
    {
        
    }
}
