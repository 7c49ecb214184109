/*
 * Advances a phase through 0..2π once every period seconds and evaluates the chosen waveform at
 * that phase. The result is scaled by mag, stored in value and passed to the subclass's
 * UpdateFromPhase, which applies it. Awake sets the starting phase from periodOffset plus a random
 * part and mag from magnitude plus a random part, then calls the subclass's Init. setPase jumps to
 * a fraction of the cycle and applies the result at once.
 */
using UnityEngine;

/// <summary>
/// sine 效果的基类，供不同的 wave_sin 组件拓展
/// </summary>
public abstract class SineBase : MonoBehaviour
{

    const float _2pi = Mathf.PI * 2;
    const float _pi_2 = Mathf.PI / 2;
    const float _3pi_2 = Mathf.PI * 3 / 2;

    /// <summary>
    /// 对象本身生命周期
    /// </summary>
    [Header("====== 生命周期 ======")]
    public float period = 4;
    /// <summary>
    /// 波形类型
    /// </summary>
    public Wave wave;

    /// <summary>
    /// 偏移值
    /// </summary>
    [Header("====== 偏差值 ======")]
    [SerializeField]
    private float _magnitude = 1;            //振幅，
    public float magnitude { get
        {
            return _magnitude;
        }
        // Each assignment re-rolls the random extra, from 0 up to magnitudeRandom, on top of the
        // new amplitude.
        set
        {
            _magnitude = value;
            mag = _magnitude;
            mag += Random.Range(0, 1f) * magnitudeRandom;
        }
    }

    /// <summary>
    /// 生命周期随机值
    /// </summary>
    public float periodRandom;              //周期随机值
    public float periodOffset;              //延迟启动
    public float periodOffsetRandom;        //延迟启动随机值
    public float magnitudeRandom;           //偏移随机值

    [Header("====== 运行时 ======")]
    public float value;
    protected float phase;                    //对象运行时，实际的周期时间
    [SerializeField]
    protected float mag;                     //实际偏移值              
    protected float initialValue;             //初始值        
    protected float initialValue2;     
    protected float lastKnownValue, lastKnownValue2;

    // Initial setup.
    void Awake()
    {
        // A period of 0 freezes the phase at 0.
        if (period == 0)
        {
            phase = 0;
        }else
        {
            // Converts the offset from seconds to radians; with period 4 and offset 1, the phase
            // starts at π/2, a quarter of a cycle ahead.
            phase = periodOffset/ period * _2pi;
            phase += Random.Range(0, 1f) * periodOffsetRandom / period * _2pi;
        }
        mag = magnitude;
        mag += Random.Range(0, 1f) * magnitudeRandom;
        initialValue = 0;
        initialValue2 = 0;
        Init();
    }


    /// <summary>
    /// 初始化系数
    /// </summary>
    public abstract void Init();

    public float GetValue()
    {
        return value;
    }

    /// <summary>
    /// 设置波的相位
    /// </summary>
    /// <param name="x"></param>
    public void setPase(float x)
    {
        // x is a fraction of the cycle, so 0.25 gives π/2; a negative x leaves a negative phase
        // because C#'s % keeps the sign.
        phase = (x * _2pi) %_2pi;
        _UpdateFromPhase();
    }

    protected abstract void UpdateFromPhase(float value);

    /// <summary>
    /// 将当前相位的值传递出去
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    float WaveFunc(float x)
    {
        // Every wave maps the phase to −1..1. Sine starts at 0. Triangle peaks at 1 at π/2 and
        // reaches −1 at 3π/2. Sawtooth rises from −1 to 1 and the reverse form falls. Square is −1
        // for the first half of the cycle and 1 for the second.
        x = x % _2pi;
        switch (wave)
        {
            default:
                return 0.0f;
            case Wave.sine:
                return Mathf.Sin(x);
            case Wave.triangle:
                if (x <= _pi_2)
                    return x / _pi_2;
                else if (x <= _3pi_2)
                    return 1 - (2 * (x - _pi_2)) / (Mathf.PI);
                else
                    return ((x - _3pi_2) / (_pi_2)) - 1;
            case Wave.sawtooth:
                return (2 * x / _2pi) - 1;
            case Wave.reverseSawtooth:
                
                return -(2 * x / _2pi) + 1; 
            case Wave.square:
                return ( x < Mathf.PI  ? -1 : 1);
        }
    }

    void Update()
    {
        float t = Time.deltaTime;
        // A zero frame time, as when the game is paused, skips the update.
        if (!enabled || t == 0)
        {
            return;
        }
        if (period == 0)
        {
            phase = 0;
        }else
        {
            // For example, period 4 with a frame time of 0.5 adds π/4.
            phase += t / period * _2pi;
            phase %= _2pi;
        }
        _UpdateFromPhase();
    }
    /// <summary>
    /// 更新到实例中
    /// </summary>
    void _UpdateFromPhase()
    {
        //按波形的函数，计算值
        value = WaveFunc(phase) * mag;
        UpdateFromPhase(value);
    }


    /// <summary>
    /// 波形种类
    /// </summary>
    public enum Wave
    {
        sine, triangle, sawtooth, reverseSawtooth, square
    };
}
