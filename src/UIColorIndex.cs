/*
 * Picks a color from the colors array by index and pushes it to one of three targets chosen by
 * type: Graphic colors, Shadow effect colors, or a UnityEvent. Setting index clamps it, applies
 * the color and only then stores it. ExecuteInEditMode lets this run in the editor as well as in
 * play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
///表示该组件会跟随编辑器运行
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("UI/Behavior/ColorIndex")]
public class UIColorIndex : MonoBehaviour
{
    /// <summary>
    /// 颜色索引事件
    ///将Unity内置的事件变成自定义事件
    /// </summary>
    [Serializable]
    public class ColorIndexEvent : UnityEvent<Color> { };

    /// <summary>
    /// 改动目标的类型
    /// </summary>
    public enum TYPE
    {
        UIElement,
        Shadow,
        Event
    };

    public Color[] colors;

    public TYPE type;

    [SerializeField]
    private int _index = 0;

    /// <summary>
    /// 当类型是Event的时候使用该事件系统
    /// </summary>
    public ColorIndexEvent colorEvent;

    /// <summary>
    /// 当前颜色
    /// </summary>
    [HideInInspector]
    public Color curColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// 是否将颜色应用给所有子对象？
    /// </summary>
    [Tooltip("是否将颜色应用给所有子对象？")]
    public bool forEachChild = false;

    //索引值
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            //限制越界
            if (value > colors.Length - 1)
            {
                // Upper bound is checked before the lower one: with 3 colors, 5 becomes 2 and -1
                // becomes 0.
                value = colors.Length - 1;
            }
            //限制越界
            if (value < 0)
            {
                value = 0;
            }
            UpdateFromIndex(value);
            _index = value;
        }
    }

    public Color GetColor(int index)
    {
        // Clamps on its own, so callers may pass any index: with 4 colors, 9 reads colors[3].
        index = Mathf.Clamp(index, 0, this.colors.Length - 1);
        return this.colors[index];
    }

    //更新目标颜色
    void UpdateFromIndex(int value)
    {
        Color targetColor = GetColor(value);

        switch (type)
        {
            //Ugui元素
            case TYPE.UIElement:
                if (forEachChild)
                {
                    // GetComponentsInChildren includes this object itself and, by default, skips
                    // inactive children.
                    var graphics = base.GetComponentsInChildren<Graphic>();
                    foreach (var item in graphics)
                    {
                        item.color = targetColor;
                    }
                    return;
                }
                // Without forEachChild only this object's own Graphic is changed; if it has none,
                // nothing happens.
                var graphic = base.GetComponent<Graphic>();
                if (graphic != null)
                {
                    graphic.color = targetColor;
                    return;
                }
                break;

            //有阴影的UGui元素
            case TYPE.Shadow:
                if (forEachChild)
                {
                    var shadows = base.GetComponentsInChildren<Shadow>();
                    foreach (var item in shadows)
                    {
                        item.effectColor = targetColor;
                    }
                    return;
                }
                // Same rule as the Graphic case: only this object's own Shadow is changed, or
                // nothing.
                var shadow = base.GetComponent<Shadow>();
                if (shadow != null)
                {
                    shadow.effectColor = targetColor;
                    return;
                }
                break;

            //自定义事件
            case TYPE.Event:
                // curColor is only updated in Event mode, so it does not follow the other two
                // modes.
                curColor = targetColor;
                colorEvent.Invoke(this.curColor);
                break;
        }
    }
}
