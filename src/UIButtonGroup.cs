/*
 * Gives every direct child a Button, adding one where absent, and routes all their clicks to one
 * handler. That handler remembers the last clicked child and reports it either by sibling index or
 * by name, as chosen by mode.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 按钮组
/// 把孩子的所有按钮作为组合，不用自己找了
/// </summary>
public class UIButtonGroup : MonoBehaviour
{
    /// <summary>
    /// 按钮点击事件类型
    /// </summary>
    [Serializable]
    public class ButtonEvent : UnityEvent<string> { }

    /// <summary>
    /// 按钮点击事件类型
    /// </summary>
    [Serializable]
    public class ButtonIndexEvent : UnityEvent<int> { }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public ButtonEvent OnButtonDown;

    /// <summary>
    /// 按钮点击事件(Mode.Index模式下)
    /// </summary>
    public ButtonIndexEvent OnButtonDownIndex;

    /// <summary>
    /// 选中资源名称
    /// </summary>
    public string lastSelectName = "";

    /// <summary>
    /// 选中资源索引
    /// </summary>
    public int lastSelectIndex = 0;

    /// <summary>
    /// 选中的资源
    /// </summary>
    public GameObject lastSelectGameobject;

    /// <summary>
    /// 模式
    /// </summary>
    public Mode mode = Mode.Index;

    private void Awake()
    {
        // Overrides any serialized value, so lastSelectIndex starts at 0 regardless of the
        // Inspector.
        this.lastSelectIndex = 0;
		// 为所有孩子按钮绑定点击事件
		for (var i = 0; i < this.transform.childCount; i++)
        {
            var btnTrans = this.transform.GetChild(i);
            var btn = btnTrans.GetComponent<Button>();
            if (btn == null)
            {
                btn = btnTrans.gameObject.AddComponent<Button>();
            }
            // Listeners are added without clearing existing ones. btnTrans is a fresh variable on
            // each loop pass, so each lambda reports its own child.
            btn.onClick.AddListener(() => {
                this.OnButtonClick(btnTrans.gameObject);

			});
		}
    }

    public void OnButtonClick(GameObject button)
    {
        //设置索引和名字
        lastSelectIndex = button.transform.GetSiblingIndex();
        lastSelectName = button.name;
        lastSelectGameobject = button.gameObject;

        //索引
        if (this.mode == Mode.Index)
        {
            // Only one of the two events fires per click; the last-selected fields are updated
            // first, so listeners can read them.
            OnButtonDownIndex.Invoke(button.transform.GetSiblingIndex());
        }
        //名字
        else
        {
            OnButtonDown.Invoke(button.name);
        }    
    }

    /// <summary>
    /// 枚举
    /// </summary>
    public enum Mode
    {
        Name,
        Index
    }
}
