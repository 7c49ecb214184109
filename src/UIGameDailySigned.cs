/*
 * Shows a seven-day check-in panel backed by two PlayerPrefs entries: the time of the last
 * check-in and the number of days checked in. RefreshAllUI reads the count through
 * GetHasSignedDayCount to tick the day marks, and reads HasSignedToday to set the check-in button.
 * markSignedToday writes both entries and then redraws the panel.
 */
using System.Collections;
using UnityEngine;
using VelbeTec;
using UnityEngine.UI;

// 每日签到界面
public class UIGameDailySigned : MonoBehaviour
{
    public Text signedInDaysText;

    /// <summary>
    /// The last check-in time is kept as a string of milliseconds, so it keeps its full precision.
    /// </summary>
    private const string PREF_KEY_LAST_SIGNED_TIMESTAMP = "lastSignedTimestamp";
    /// <summary>
    /// Stored count of check-in days; readers treat a value above 7, or a 7 saved on an earlier
    /// day, as 0.
    /// </summary>
    private const string PREF_KEY_HAS_SIGNED_DAY_COUNT = "hasSignedDayCount";

    /// <summary>
    /// 启动初始化
    /// </summary>
    public void Init()
    {
        GetComponent<UIPopAnimate>().PopStart();
        RefreshAllUI();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        GetComponent<UIPopAnimate>().PopEnd();
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    public void OnButtonDown(string type)
    {
        SingletonMonoBehaviour<AudioManager>.Instance.Play("click");

        switch (type)
        {
            case "day1":

                break;
            case "day2":

                break;
            case "day3":

                break;
            case "day4":

                break;
            case "day5":

                break;
            case "day6":

                break;
            case "day7":

                break;
        }
    }


    /// <summary>
    /// 刷新全部UI
    /// </summary>
    private void RefreshAllUI()
    {
        int signedInDayCount = GetHasSignedDayCount();
        signedInDaysText.text = $"累计签到{signedInDayCount}天";

        // Each Content/DayN child must exist and have an ImageGreenMark child. A count of 3 marks
        // Day1 to Day3 and clears Day4 to Day7.
        ArrayList dayObjsArray = new ArrayList() {
            transform.Find("Content/Day1").gameObject,
            transform.Find("Content/Day2").gameObject,
            transform.Find("Content/Day3").gameObject,
            transform.Find("Content/Day4").gameObject,
            transform.Find("Content/Day5").gameObject,
            transform.Find("Content/Day6").gameObject,
            transform.Find("Content/Day7").gameObject,
        };

        for (int i = 0; i < dayObjsArray.Count; i++)
        {
            (dayObjsArray[i] as GameObject).transform.Find("ImageGreenMark").gameObject.SetActive(i < signedInDayCount);
        }

        GameObject signedTodayButtonObj = transform.Find("Content/ButtonSignin").gameObject;
        var sineScaleScript = signedTodayButtonObj.GetComponent<BhvSine>();
        var uiFrameChangeScript = signedTodayButtonObj.GetComponent<UIFrameIndex>();
        var signedTodayButton = signedTodayButtonObj.GetComponent<Button>();
        var signedTodayButtonText = transform.Find("Content/ButtonSignin/ButtonText").GetComponent<Text>();
        // When already signed today, the button stops its BhvSine, switches UIFrameIndex to frame
        // 1 and can't be pressed; otherwise it uses frame 0 and is clickable.
        if (HasSignedToday())
        {
            signedTodayButtonText.text = "已签到";
            sineScaleScript.enabled = false;
            uiFrameChangeScript.index = 1;
            signedTodayButton.interactable = false;
        }
        else
        {
            signedTodayButtonText.text = "点击签到";
            sineScaleScript.enabled = true;
            uiFrameChangeScript.index = 0;
            signedTodayButton.interactable = true;
        }
    }

    public static bool HasSignedToday()
    {
        // With no saved entry the default "0" is parsed, and IsSameDay compares that against the
        // current time.
        long lastSignedTimestamp = long.Parse(PlayerPrefs.GetString(PREF_KEY_LAST_SIGNED_TIMESTAMP, "0"));
        long currentTimestamp = TimeUtils.GetCurrentTimestamp();
        return TimeUtils.IsSameDay(lastSignedTimestamp, currentTimestamp);
    }

    public static int GetHasSignedDayCount()
    {
        int count = PlayerPrefs.GetInt(PREF_KEY_HAS_SIGNED_DAY_COUNT, 0);
        // 读档超过7天，因为实现需要，视为没有签到，返回0
        if (count > 7)
        {
            return 0;
        }

        // 读档刚好7天（正好第7天签到），则判断是否是新的一天，判断是否该重新开始签到
        if (count == 7)
        {
            // 已是新的一天，今天还没签到，重新开始，应该返回0
            if (!HasSignedToday())
            {
                return 0;
            }
        }

        return count;
    }

    // 标记已签到
    public void markSignedToday()
    {
        if (HasSignedToday())
        {
            return;
        }

        // Days need not be consecutive; the count rises by one for each calendar day checked in.
        // Example: a 7 stored yesterday reads as 0 here, so the new count is 1.
        int newDayCount = GetHasSignedDayCount() + 1;
        if (newDayCount > 7)
        {
            newDayCount = newDayCount - 7;
        }

        // The timestamp is written before the count, and the panel is redrawn afterwards, so
        // RefreshAllUI sees today as signed and disables the button.
        PlayerPrefs.SetString(PREF_KEY_LAST_SIGNED_TIMESTAMP, TimeUtils.GetCurrentTimestamp().ToString());

        PlayerPrefs.SetInt(PREF_KEY_HAS_SIGNED_DAY_COUNT, newDayCount);

        RefreshAllUI();
    }
}
