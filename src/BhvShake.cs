/*
 * Jitters local position each frame by a random offset per axis, scaled by intensity, for a set
 * time. The offset is applied around the position recorded when the shake began or, in
 * moveingMode, added onto the current position. Shake starts or restarts the effect. decayMode
 * shrinks each axis's amplitude every frame and ends the shake once all three fall below 0.01.
 */
using UnityEngine;

/// <summary>
/// 抖动脚本
/// </summary>
[AddComponentMenu("Behavior/Shake")]
public class BhvShake : MonoBehaviour
{
    /// <summary>
    /// 阻尼，震动时半径逐渐缩小的速率
    /// </summary>
    [Tooltip("阻尼，震动时半径逐渐缩小的速率")]
    public float damping = 0.01f;
    /// <summary>
    /// 震动时间
    /// </summary>
    public float shakeTime = 0.5f;
    /// <summary>
    /// 向各个方向的震动频率
    /// </summary>
    [Tooltip("向各个方向的震动频率")]
    public Vector3 intensity = new Vector3(0.05f, 0.05f, 0.05f);

    [Tooltip("移动模式，移动模式不会还原对象坐标回到shake 发生前的状态")]
    public bool moveingMode;

    [Tooltip("衰退模式，会随着震动时间强度逐渐衰退")]
    public bool decayMode;

    /// <summary>
    /// 抖动前的坐标
    /// </summary>
    Vector3 _originPos;
    //==============
    Vector3 _intensity = new Vector3(0.05f, 0.05f, 0.05f);
    float _timer = 0.5f;
    bool isShaking;

    void Awake()
    {
        _originPos = transform.localPosition;
        _intensity.x = intensity.x;
        _intensity.y = intensity.y;
        _intensity.z = intensity.z;
    }

    public void OnEventShake()
    {
        Shake();
    }
    public void Shake(float time = 0f, float intensityScale = 1f)
    {
        //首次发生抖动时，记录初始位置
        if (!isShaking) 
        {
            _originPos = transform.localPosition;
        }
        // A time of zero or less shakes for shakeTime.
        if (time > 0)
        {
            _timer = time;
        }
        else
        {
            _timer = shakeTime;
        }
        // intensityScale multiplies all three axes; intensity 0.05 with scale 2 gives offsets
        // within ±0.1.
        _intensity.x = intensity.x * intensityScale;
        _intensity.y = intensity.y * intensityScale;
        _intensity.z = intensity.z * intensityScale;

        isShaking = true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isShaking)
        {
            return;
        }
        float deltaTime = Time.deltaTime;
        _timer -= deltaTime;
        // On the ending frame the position is restored and no offset is applied after it.
        if (_timer <= 0)
        {
            isShaking = false;
            if (!moveingMode)
            {
                transform.localPosition = _originPos;
                return;
            }
        }


        float shakeX = Random.Range(-1f, 1f) * _intensity.x;
        float shakeY = Random.Range(-1f, 1f) * _intensity.y;
        float shakeZ = Random.Range(-1f, 1f) * _intensity.z;


        if (decayMode)
        {
            // Decay is scaled to 60 fps: each frame keeps 1 − damping·dt·60 of the amplitude, so
            // damping 0.01 at 60 fps removes 1% per frame. Once an axis falls to 0.01 or below, it
            // is set to 0.
            if (_intensity.x > 0.01)
                _intensity.x -= _intensity.x * damping * deltaTime * 60;
            else
                _intensity.x = 0;

            if (_intensity.y > 0.01)
                _intensity.y -= _intensity.y * damping * deltaTime * 60;
            else
                _intensity.y = 0;

            if (_intensity.z > 0.01)
                _intensity.z -= _intensity.z * damping * deltaTime * 60;
            else
                _intensity.z = 0;

            // Decaying out restores the recorded position even in moveingMode.
            if (_intensity.y < 0.01 && _intensity.x < 0.01 && _intensity.z < 0.01)
            {
                isShaking = false;
                transform.localPosition = _originPos;
                return;
            }
        }
        if (moveingMode)
        {
            //复合移动作用
            transform.localPosition += new Vector3(shakeX, shakeY, shakeZ);
        }
        else
        {
            transform.localPosition = _originPos + new Vector3(shakeX, shakeY, shakeZ);
        }
    }
}
