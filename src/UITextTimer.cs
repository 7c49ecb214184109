/*
 * Counts a float down from targetTimer toward zero each frame and writes the remaining time to a
 * Text. The time is shown as a whole number, an elapsed percentage, or hh:mm, hh:mm:ss or
 * hh:mm:ss:mmm. StartTimer sets the start value and unpauses. Update subtracts frame time; on
 * reaching zero it pauses, optionally shows a finish text and raises finishEvents. Find looks up a
 * timer among an object's children by timerTag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 组件形式文字计时器
/// </summary>
public class UITextTimer : MonoBehaviour
{   /// <summary>
    /// 正序方式，正数、计时器方式(分秒hh:mm 或者分秒ms hh:mm:SS)
    /// </summary>
    public enum TIMER_TYPE
    {
        INTER,              //正数
        PERCENTAGE,         //百分比
        TIMER_MINUTE,       //普通计时器，分秒
        TIMER_SECOND,       //普通计时器，分秒，毫秒
        TIMER_MS            //普通计时器，分秒，毫秒，毫秒位数(用于小数)
    }
    private static Dictionary<string, UITextTimer> _timer_dics = new Dictionary<string, UITextTimer>();


    /// <summary>
    /// Only StartTimer with a non-empty finishText sets this. The value then persists across later
    /// starts that pass an empty string.
    /// </summary>
    private string finishLabelString = ""; //结束时显示的文字

    public Text textLabel;
    [Tooltip("tooltip: 显示时间类型,NUMBER = 普通，TIMER_MINUTE =显示到分钟，TIMER_SECOND=显示到秒钟")]

    public TIMER_TYPE timeType = TIMER_TYPE.TIMER_SECOND;
    public float timer;
    [Tooltip("用于搜索的标签，可以被BhvTextTimer 搜索到(未实装)")]

    public string timerTag = "";
    public UnityEvent finishEvents;

    public float targetTimer = 9.9f;
    public bool isPause = true;
    public bool activeAtStart = false;

    /// <summary>
    /// 初始化计时器，获取对象参数
    /// </summary>
    void Awake()
    {
        if (textLabel == null)
        {
            textLabel = GetComponent<Text>();
        }

        if (activeAtStart)
        {
            // finishLabelString is still empty here, so this starts from the serialized
            // targetTimer with no finish text and no tag change.
            StartTimer(targetTimer, finishLabelString, "");
        }
    }

    /// <summary>
    /// 从GameObject 下搜索TextTime
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public static UITextTimer Find(GameObject obj, string tag)
    {
        // GetComponentsInChildren includes obj itself and by default skips inactive objects. The
        // first match in that order is returned, or null if none matches.
        var items = obj.GetComponentsInChildren<UITextTimer>();
        foreach (UITextTimer item in items)
        {
            if (item.timerTag == tag)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// 开始计时
    /// </summary>
    /// <param name="timeSecond"></param>
    public void StartTimer(float timeSecond, string finishText = "", string tag = "")
    {
        // Empty strings leave the current tag and finish text in place, so only non-empty
        // arguments overwrite them.
        if (tag != "")
        {
            timerTag = tag;
        }
        if (finishText != "")
        {
            finishLabelString = finishText;
        }
        this.targetTimer = timeSecond;
        this.timer = targetTimer;
        this.isPause = false;
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopTimer(bool forceTrigger = false)
    {
        // This only pauses: timer keeps its value, so clearing isPause resumes from there.
        // forceTrigger raises finishEvents without showing the finish text.
        this.isPause = true;
        if (forceTrigger)
        {
            OnFinishTimer();
        }
    }



    /// <summary>
    /// 获取百分比
    /// </summary>
    /// <returns></returns>
    public float getPercentage()
    {
        // Returns the elapsed fraction; with targetTimer 10 and timer 3 it gives 0.7. Results are
        // clamped to 0..1.
        return Mathf.Clamp(1f - timer / targetTimer, 0, 1f);
    }


    /// <summary>
    /// 实时更新组件
    /// </summary>
    void Update()
    {
        //计算结束
        if (isPause)
        {
            return ;
        }

        //扣除deltaTime
        this.timer -= Time.deltaTime;

        //判断是否结束
        if (this.timer <= 0)
        {
            // Pausing before the events run lets a listener call StartTimer and keep the restart.
            // The label shows the finish text if one was given, else keeps the previous frame's
            // value.
            this.isPause = true;
            if (finishLabelString != "" && this.textLabel != null)
            {
                this.textLabel.text = finishLabelString;
            }
            OnFinishTimer();
            return;
        }

        UpdateText();
    }

    void OnFinishTimer()
    {
        finishEvents.Invoke();
    }

    /// <summary>
    /// 刷新文字，用于控制文字呈现
    /// </summary>
    void UpdateText()
    {
        //组件为空，直接返回
        if (this.textLabel == null)
        {
            return;
        }

        string timerString = "";
        switch (timeType)
        {
            case TIMER_TYPE.INTER:
                // Rounds the remaining seconds, so 9.6 shows as 10 and the label reads 0 during
                // the last half second.
                timerString = Mathf.RoundToInt(this.timer) + "";
                break;
            case TIMER_TYPE.PERCENTAGE:
                // Floors the elapsed percentage, so 99.9 percent shows as 99%.
                timerString = Mathf.Floor(getPercentage() * 100) + "%";
                break;
            case TIMER_TYPE.TIMER_MINUTE:
                timerString = ParseTimeStamp(this.timer, "min");
                break;
            case TIMER_TYPE.TIMER_SECOND:
                timerString = ParseTimeStamp(this.timer, "sec");
                break;
            case TIMER_TYPE.TIMER_MS:
                timerString = ParseTimeStamp(this.timer, "ms");
                break;

        }
        this.textLabel.text = timerString;

    }


    /// <summary>
    /// 实时格式化时间，该方法不停的改变字符串
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <param name="timerUnit"></param>
    /// <returns></returns>
    static string ParseTimeStamp(float timeStamp, string timerUnit = "sec")
    {
        // For example, 3725.5 s gives ms 500, sec 5, min 2 and hour 1. That yields "01:02:05:500"
        // for ms, "01:02" for min and "01:02:05" for sec. Hours wrap at 24, so 90000 s reads
        // 01:00:00.
        float milliseconds = timeStamp * 1000; //转成毫秒
        string result = "";

        float ms = Mathf.Floor(milliseconds % 1000);
        float sec = Mathf.Floor((milliseconds / 1000) % 60);
        float min = Mathf.Floor((milliseconds / 1000 / 60) % 60);
        float hour = Mathf.Floor((milliseconds / 1000 / 60 / 60) % 24);

        // Pads each part to a fixed width: three digits for milliseconds and two for the rest, so
        // ms 7 becomes "007".
        string msIntString = (ms < 10 ? "00" : ms < 100 ? "0" : "") + ms;
        string secIntString = (sec < 10 ? "0" : "") + sec;
        string minIntString = (min < 10 ? "0" : "") + min;
        string hourIntString = (hour < 10 ? "0" : "") + hour;

        switch (timerUnit)
        {
            case "ms":
                result = hourIntString + ":" + minIntString + ":" + secIntString + ":" + msIntString;
                break;
            case "min":
                result = hourIntString + ":" + minIntString;
                break;
            case "sec":
                result = hourIntString + ":" + minIntString + ":" + secIntString;
                break;
            default:
                result = hourIntString + ":" + minIntString + ":" + secIntString;
                break;
        }
        return result;
    }
}
