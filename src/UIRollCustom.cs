/*
 * Eases a private value toward a target each frame and mirrors it onto a sibling Slider when
 * compType is Slider. Setting targetValue or calling Scroll starts the animation, either at once
 * or after runWaitTimer seconds through Invoke. Update then lerps the value, pushes it through
 * UpdateComp, and snaps it and raises scrollEndEvent once it is within 0.001 of the target. Stop
 * jumps straight to the target without raising either event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



/// <summary>
/// 作为MonoBehaviour存在的数课滚动器
/// </summary>
public class UIRollCustom : MonoBehaviour
{
    public enum ComponentType
    {
        Text,
        Slider
    }

    public ComponentType compType;

    #region 变量定义



    float value;

    [SerializeField]
    float _targetValue;

    public float targetValue
    {
        get { return _targetValue; }
        set
        {
            _targetValue = value;
            Scroll();
        }
    }
    [Tooltip("Lerp取值，越小越慢"), Range(0, 0.5f)]
    public float lerpValue = 0.1f;

    [Tooltip("滚动之前会等待几秒钟"), Range(0, 1)]
    public float runWaitTimer = 0;
    bool isScrolling = false;
    bool isDelayWait = false;

    public bool playAtStart = true;

    [Tooltip("滚动开始时的事件")]
    public UnityEvent scrollStartEvent;
    [Tooltip("滚动停止时的事件")]
    public UnityEvent scrollEndEvent;


    #endregion

    void Awake()
    {
        if (playAtStart)
        {
            UpdateComp();
            Scroll();
        }
    }

    /// <summary>
    /// 指定滚动某值
    /// </summary>
    public void Scroll()
    {
        // A call during an active scroll returns early. Update reads _targetValue every frame, so
        // a new target is followed without restarting and without raising scrollStartEvent again.
        if (isScrolling)
        {
            return;
        }

        if (runWaitTimer > 0)
        {
            // isDelayWait keeps repeated calls during the wait from queueing more than one
            // ActiveScroll.
            if (!isDelayWait)
            {
                isDelayWait = true;
                Invoke("ActiveScroll", runWaitTimer);
            }
        }
        else
        {
            ActiveScroll();
        }
    }

    public void ScrollTo(float target)
    {
        targetValue = target;   //控制滚动的目标值
    }


    public void Stop()
    {
        value = targetValue;
        CancelInvoke("ActiveScroll");
        isDelayWait = false;
        isScrolling = false;
        UpdateComp();
    }

    void ActiveScroll()
    {
        isDelayWait = false;
        isScrolling = true;
        scrollStartEvent.Invoke();
    }

    void UpdateComp()
    {
        float tempValue = this.value;

        switch (compType)
        {
            case ComponentType.Slider:
                if (GetComponent<Slider>())
                {
                    GetComponent<Slider>().value = tempValue;
                }
                break;
        }

    }


    void Update()
    {
        if (!isScrolling)
        {
            return;
        }

        // Scales the step to a 60 fps frame, so at 60 fps the factor is lerpValue itself. For
        // example, 0.1 moves 0 toward 100 by 10, then 9, then 8.1. Mathf.Lerp clamps the factor at
        // 1.
        float deltaTime = Time.deltaTime * 60;

        this.value = Mathf.Lerp(this.value, _targetValue, lerpValue * deltaTime);

        UpdateComp();

        if (Mathf.Abs(this.value - _targetValue) <= 0.001f)
        {
            this.value = _targetValue;
            UpdateComp();

            scrollEndEvent.Invoke();
            this.isScrolling = false;
        }
    }


}
