/*
 * Animates a number on a UI Text from its current value to a target. Each frame's value is
 * formatted as an integer, decimals, a timer, a percentage, a K/M/B/T suffix or
 * thousands-separated text. Setting targetValue, ScrollTo and ForceSetValue all route into Scroll,
 * which starts the per-frame lerp at once or after runWaitTimer seconds. Update eases the value,
 * rewrites the label through UpdateText and raises scrollEndEvent on arrival. UpdateText wraps the
 * formatted number in formatTemplate and an optional plus sign.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 数课滚动器
/// </summary>
[RequireComponent(typeof(Text))]
[AddComponentMenu("UI/Behavior/RollNumber")]
public class UIRollNumber : MonoBehaviour
{
    #region 格式变量
    public enum VALUE_TYPE
    {
        INTEGER,        //整数
        FIXED_2,        //2位小数
        TIMER,          //计时器 秒
        TIMER_FULL,     //满计时器，小时为单位
        PERCENTAGE,     //显示百分比
        KMBT_FIXED2,    //KMBT 格式化，2位小数(保留)
        THOUSAND_SEPARATOR, //千位逗号分割
        FIXED_1,            //1位小数
        CUSTOMER            //自定义
    }
    /// <summary>
    /// The token is replaced by plain string.Replace and is not a composite format placeholder. For
    /// example, the template "Gold {{0}}" with 1500 in KMBT_FIXED2 becomes "Gold 1.50K".
    /// </summary>
    private const string REPLACE_STRING = "{{0}}";
    #endregion


    public Text textLabel;
    /// <summary>
    /// This value is not serialized, so it starts at 0 on each load and playAtStart rolls from 0 up
    /// to the serialized target.
    /// </summary>
    float value;        //实际显示的数值,控制Text time 的显示方式

    [Tooltip("Lerp取值，越小越慢"), Range(0, 0.5f)]
    public float lerpValue = 0.1f;  //滚动条Lerp每次递增(与FPS有关)
    public bool showPlusSymbol = false; //强制显示符号 + 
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


    [Tooltip("滚动之前会等待几秒钟"), Range(0, 1)]
    public float runWaitTimer = 0;
    public VALUE_TYPE valueType;
    bool isScrolling = false;
    bool isDelayWait = false;

    public bool playAtStart = true;


    [Tooltip("滚动开始时的事件")]
    public UnityEvent scrollStartEvent;
    [Tooltip("滚动停止时的事件")]
    public UnityEvent scrollEndEvent;

    //格式化比较灵活的格式
    public string formatTemplate = REPLACE_STRING;

    void Awake()
    {
        if (textLabel == null)
        {
            textLabel = GetComponent<Text>();
        }

        if (playAtStart)
        {
            UpdateText();
            Scroll();
        }
    }

    /// <summary>
    /// 计时器使用
    /// </summary>
    /// <param name="timer"></param>
    /// <param name="isFullTimer"></param>
    /// <returns></returns>
    private static string ParseTimer(float timer = 0, bool isFullTimer = true)
    {
        float total = timer;

        // In full mode, 3725 s gives hour 1, minute 2 and second 5, so the text is "1:02:05".
        // Short mode folds hours into minutes, giving "62:05".
        var hour = Mathf.FloorToInt(total / 3600);
        var minute = Mathf.FloorToInt(total % 3600 / 60);
        var second = Mathf.FloorToInt(total % 60);
        string minuteStr = minute + "";
        string secondStr = second + "";
        if (second < 10)
        {
            secondStr = "0" + second;
        }
        if (isFullTimer)
        {
            if (minute < 10)
            {
                minuteStr = "0" + minute;
            }
            return hour + ":" + minuteStr + ":" + secondStr;
        }
        else
        {
            minuteStr = (minute + hour * 60) + "";
            if (minute + hour * 60 < 10)
            {
                minuteStr = "0" + minute;
            }
            return minuteStr + ":" + secondStr;
        }

    }

    /// <summary>
    /// 通用格式转换  number to text
    /// </summary>
    /// <param name="value"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private static string Format(float value, VALUE_TYPE type)
    {
        string valueString = "";

        switch (type)
        {
            case VALUE_TYPE.INTEGER:
                valueString = Mathf.Round(value) + "";
                break;
            case VALUE_TYPE.FIXED_2:
                valueString = value.ToString("F2");
                break;
            case VALUE_TYPE.FIXED_1:
                valueString = value.ToString("F1");
                break;
            case VALUE_TYPE.TIMER:
                valueString = ParseTimer(value, false);
                break;
            case VALUE_TYPE.TIMER_FULL:
                valueString = ParseTimer(value, true);
                break;
            case VALUE_TYPE.PERCENTAGE:
                valueString = Mathf.Round(value * 100) + "%";
                break;
            case VALUE_TYPE.KMBT_FIXED2:
                // Thresholds are tested largest first, so each value gets the biggest suffix that
                // fits; for example, 1234567 becomes "1.23M". Below 1000 the value is rounded to a
                // whole number with no suffix.
                if (value >= float.MaxValue)
                {
                    valueString = "MAX";
                }
                else if (value >= 1000000000000)
                {
                    valueString = (value / 1000000000000).ToString("F2") + "T";
                }
                else if (value >= 1000000000)
                {
                    valueString = (value / 1000000000).ToString("F2") + "B";		//billion
                }
                else if (value >= 1000000)
                {
                    valueString = (value / 1000000).ToString("F2") + "M";        //milion
                }
                else if (value >= 1000)
                {
                    valueString = (value / 1000).ToString("F2") + "K";        //which mean kilo
                }
                else
                {
                    valueString = Mathf.RoundToInt(value).ToString();
                }
                break;
            // "N0" inserts the current culture's group separator, so 1234567.4 shows as 1,234,567
            // under an English culture.
            case VALUE_TYPE.THOUSAND_SEPARATOR:
                valueString = Mathf.RoundToInt(value).ToString("N0");
                break;
        }

        // CUSTOMER matches no case and yields an empty string, and UpdateText then leaves the
        // label untouched for that type.
        return valueString;
    }


    /// <summary>
    /// 指定滚动某值
    /// </summary>
    public void Scroll()
    {
        if (isScrolling)
        {
            return;
        }

        if (runWaitTimer > 0)
        {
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

    /// <summary>
    /// 立刻强制设置值
    /// </summary>
    /// <param name="value"></param>
    public void ForceSetValue(float value)
    {
        // Stop cancels any pending delayed start first. The targetValue setter then calls Scroll
        // again, so scrollStartEvent fires. On the next Update the value is already at the target,
        // so scrollEndEvent is raised.
        Stop();
        this.value = value;
        this.targetValue = value;
        UpdateText();
    }


    public void Stop()
    {
        value = targetValue;
        CancelInvoke("ActiveScroll");
        isDelayWait = false;
        isScrolling = false;
        UpdateText();
    }

    void ActiveScroll()
    {
        isDelayWait = false;
        isScrolling = true;
        scrollStartEvent.Invoke();
    }

    void UpdateText()
    {
        float tempValue = this.value;

        string valueString = Format(tempValue, valueType);


        // If the template lacks the token, the template is ignored and the bare formatted number
        // is shown.
        if (formatTemplate.IndexOf(REPLACE_STRING) >= 0)
        {
            valueString = formatTemplate.Replace(REPLACE_STRING, valueString);
        }

        // The sign is added after templating, so it precedes the whole text, and zero also gets a
        // plus.
        if (showPlusSymbol && tempValue >= 0)
        {
            valueString = "+" + valueString;
        }


        if (textLabel && valueType != VALUE_TYPE.CUSTOMER)
        {
            // Skips the assignment when the text has not changed, which is common for INTEGER
            // while the lerp moves in small fractions.
            if (valueString == textLabel.text)
            {
                return;
            }
            textLabel.text = valueString;
        }

    }

    void Update()
    {
        if (!isScrolling)
        {
            return;
        }
        // At 60 fps the factor equals lerpValue, and at 30 fps it doubles. Mathf.Lerp clamps the
        // factor to 1, so a large product reaches the target in one frame.
        float deltaTime = Time.deltaTime * 60;

        this.value = Mathf.Lerp(this.value, _targetValue, lerpValue * deltaTime);

        UpdateText();

        // The 0.001 threshold ends the lerp's approach, which would otherwise only keep getting
        // closer. The value is then snapped and rendered once more so the final text shows the
        // exact target.
        if (Mathf.Abs(this.value - _targetValue) <= 0.001f)
        {
            this.value = _targetValue;
            UpdateText();

            scrollEndEvent.Invoke();
            this.isScrolling = false;
        }
    }

}
