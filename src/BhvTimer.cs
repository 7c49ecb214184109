/*
 * Counts up frame time and fires OnTimeEvents each time the count reaches endTime, then restarts
 * from zero. It runs for targetLoop rounds, or without end when targetLoop is 0 or less. After
 * each round, the next round's length is shifted by a random amount of up to ±targetTimeRandom.
 * Awake starts the timer when activeAtStart is set. DelayStartTimer sets the interval at once but
 * holds isRunning false until the delay ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// 计时器组件
/// </summary>
[AddComponentMenu("Behavior/Timer")]
public class BhvTimer : MonoBehaviour
{
    [Tooltip("计时器目标时间")]
    public float targetTime = 2;
    [Tooltip("计时器的ID")]
    public string tid;
    [Tooltip("计时器目标循环次数，0 = 无限循环")]
    public int targetLoop;
    /// <summary>
    /// 当前已计数时间
    /// </summary>
    float curTime;
    /// <summary>
    /// 记录当前的计数时间目标值
    /// </summary>
    float endTime;
    /// <summary>
    /// 记录当前循环次数
    /// </summary>
    int loopCount;
    [Tooltip("目标时间随机偏移值")]
    /// <summary>
    /// 当前随机系数
    /// </summary>
    public float targetTimeRandom;

    public UnityEvent OnTimeEvents = new UnityEvent();

    /// <summary>
    /// 当前已计数时间
    /// </summary>
    public float CurTime
    {
        get { return curTime; }
    }

    /// <summary>
    /// 剩余计时时间
    /// </summary>
    public float LeftTime
    {
        get
        {
            return endTime - curTime;
        }
    }
    bool _isRunning;
    public bool isRunning
    {
        get
        {
            return _isRunning;
        }
        private set
        {
            _isRunning = value;
        }
    }
    /// <summary>
    /// 勾选，则active-true时开始计时
    /// </summary>
    public bool activeAtStart = true;
    // Use this for initialization
    void Awake()
    {
        if (activeAtStart)
        {
            StartTimer();
        }
    }

    /// <summary>
    /// 延时启动计时器，计时间隔为interval
    /// </summary>
    public void DelayStartTimer(float delay, float interval)
    {
        // Cancels any pending delayed start, so only the latest call applies.
        StopAllCoroutines();
        StartCoroutine(_StartTimer(delay, interval));
    }

    /// <summary>
    /// DelayStartTimer passes no repeat, so the default of 1 makes a delayed timer fire once.
    /// </summary>
    IEnumerator _StartTimer(float delay, float interval, int repeat = 1, float timeRnd = 0)
    {
        StartTimer(interval, repeat, timeRnd);
        // StartTimer just set isRunning to true, so it is forced off again for the length of the
        // delay.
        isRunning = false;
        yield return new WaitForSeconds(delay);
        isRunning = true;
    }

    /// <summary>
    /// 启动计时器
    /// </summary>
    public void StartTimer()
    {
        // curTime keeps its value here; ResetTime zeroes it.
        loopCount = 0;
        isRunning = true;
        // The first round lasts exactly targetTime; the random shift applies only from the second
        // round.
        endTime = targetTime;
    }

    /// <summary>
    /// 启动计时器
    /// </summary>
    /// <param name="interval">间隔时间</param>
    /// <param name="repeat">循环重复次数</param>
    /// <param name="timeRnd">时间偏移</param>
    public void StartTimer(float interval, int repeat = 1, float timeRnd = 0)
    {
        //设置
        targetTime = interval;
        targetTimeRandom = timeRnd;
        targetLoop = repeat;
        StartTimer();
    }

    /// <summary>
    /// 重置计时时间
    /// </summary>  
    public void ResetTime()
    {
        curTime = 0;
    }
    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopTimer()
    {
        StopAllCoroutines();
        isRunning = false;
    }

    public float GetProgress()
    {
        // Progress is measured against targetTime, not against the randomised endTime.
        return curTime / targetTime;
    }

    void OnFinishTimer()
    {
        curTime = 0;
        loopCount += 1;

        OnTimeEvents?.Invoke();

        // With targetLoop 3, the events fire three times and then the timer stops.
        if (targetLoop >= 1 && loopCount >= targetLoop)
        {
            isRunning = false;
            return;
        }

        if (targetTimeRandom != 0)
        {
            // For example, targetTime 2 with random 0.5 gives a next round of 1.5 to 2.5 seconds.
            endTime = targetTime + (Random.Range(-1f, 1f) * targetTimeRandom);
        }
        else
        {
            endTime = targetTime;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!isRunning)
            return;

        if (!enabled)
            return;

        curTime += Time.deltaTime;
        // At most one round finishes per frame, and any overshoot is dropped because curTime
        // restarts at 0.
        if (curTime >= endTime)
        {
            OnFinishTimer();
        }
    }
}
