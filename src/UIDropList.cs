/*
 * Expands and collapses a drop-down area by tweening the height of contentArea between minSize and
 * the height it had in the editor. The toggle comes from m_Button or a direct call to OnClick.
 * isMoving blocks clicks during a tween, and isShow flips only when a tween completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using VelbeTec;

/// <summary>
/// 下拉列表组件
/// </summary>
public class UIDropList : MonoBehaviour
{
    [Serializable]
    public class DisplayChangeEvent : UnityEvent<bool> { };

    /// <summary>
    /// 布局容器节点
    /// </summary>
    public Transform contentLayout;

    /// <summary>
    /// 内容区域（列表显示区域）节点
    /// </summary>
    public RectTransform contentArea;

    [SerializeField]
    private Button m_Button;

    /// <summary>
    /// 最小尺寸
    /// </summary>
    public float minSize = 128;

    /// <summary>
    /// 显示隐藏状态改变事件
    /// </summary>
    public DisplayChangeEvent onChangeDisplay;

    /// <summary>
    /// 列表尺寸，会被重置，固定的
    /// </summary>
    private Vector2 _dropListSize = new Vector2();

    /// <summary>
    /// 当前是否展开
    /// </summary>
    public bool isShow { get; private set; }

    /// <summary>
    /// 是否正在移动
    /// </summary>
    private bool isMoving = false;

    void Awake()
    {
        // Stores the designed size first, then collapses: a 300×500 area with minSize 128 becomes
        // 300×128 and later opens back to 500.
        this._dropListSize = this.contentArea.sizeDelta;
        this.contentArea.sizeDelta = new Vector2(this.contentArea.sizeDelta.x, this.minSize);

        m_Button?.onClick?.AddListener(OnClick);
        isShow = false;
    }

    void OnDestroy()
    {
        // Tweens are tagged with this game object as their id, so this kills them without
        // completing, and their onComplete does not run.
        DOTween.Kill(gameObject, false);
    }

    public void OnClick()
    {
        if (isMoving)
        {
            return;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.Play("btn_click", 1f, false);
        var duration = 0.4f;
        // Raised before the tween, with the state being left: false when opening, true when
        // closing.
        onChangeDisplay?.Invoke(isShow);
        //从小变大
        if (!isShow)
        {
            isMoving = true;
            DOTween.To(() => contentArea.sizeDelta.y,
                (x) => contentArea.sizeDelta = new Vector2(contentArea.sizeDelta.x, x),
                _dropListSize.y, duration).SetId(gameObject).onComplete = () =>
                {
                    isMoving = false;
                    isShow = true;
                };
        }
        else
        {
            isMoving = true;
            DOTween.To(() => contentArea.sizeDelta.y,
                     (x) => contentArea.sizeDelta = new Vector2(contentArea.sizeDelta.x, x),
                     minSize, duration).SetId(gameObject).onComplete = () =>
                     {
                         isMoving = false;
                         isShow = false;
                     };
        }
    }
}
