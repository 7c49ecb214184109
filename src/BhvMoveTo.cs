/*
 * Moves the object in a straight line toward a fixed point or a followed GameObject, optionally
 * turning it to face the target. Speed changes by acceleration each frame and is clamped to
 * 0..speedMax. MoveTo and MoveToObject start the movement and Stop halts it. Once the object is
 * within closeLimitRange on all three axes, OnFinishEvents is invoked; the movement then stops
 * unless followForever is set.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Behavior/MoveTo")]
public class BhvMoveTo : MonoBehaviour
{
    /// <summary>
    /// 移动速度
    /// </summary>
	public float speed = 1;
    /// <summary>
    /// 最大移动速度
    /// </summary>
    public float speedMax = 1;
    public GameObject targetObject;
    public bool isRotateToTarget = true;
    Vector3 targetPos;
    bool _isRunning;
    /// <summary>
    /// 接近目标的阈值
    /// </summary>
    float closeLimitRange = 0.001f;
    public bool activeAtStart;
    /// <summary>
    /// 加速度
    /// </summary>
    public float acceleration;
    [Tooltip("除非手动停止,是否一直跟随移动，无论是否达到目标")]
    public bool followForever;
    public UnityEvent OnFinishEvents;
    // Use this for initialization
    void Start()
    {
        if (activeAtStart)
        {
            _isRunning = true;
        }
    }
    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="speedMax"></param>
    public void setSpeed(float speed = 200, float speedMax = 500, float accel = 500)
    {
        this.speed = speed;
        this.speedMax = speedMax;
        this.acceleration = accel;
    }

    /// <summary>
    /// 移动到物体
    /// </summary>
    public void MoveToObject(GameObject gameObject)
    {
        targetObject = gameObject;
        _isRunning = true;
    }
    /// <summary>
    /// 移动到目标
    /// </summary>
    /// <param name="position"></param>
    public void MoveTo(Vector3 position)
    {
        // Clearing targetObject keeps UpdateTarget from overwriting the given point.
        targetObject = null;
        targetPos = position;
        _isRunning = true;
    }

    public void Stop()
    {
        _isRunning = false;
    }

    void UpdateTarget()
    {
        // With no object to follow, targetPos keeps its last value, which is Vector3.zero if it
        // was never set.
        if (!targetObject)
            return;
        targetPos = targetObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (!enabled)
        {
            return;
        }
        if (!_isRunning)
            return;

        //每帧调用
        float deltaTime = Time.deltaTime;
        UpdateTarget();

        var cl = closeLimitRange;
        Vector3 position = transform.position;
        Vector3 targetPosition = targetPos;
        //加速
        speed += acceleration * deltaTime;
        if (speed >= speedMax)
        {
            speed = speedMax;
        }
        if (speed < 0)
        {
            speed = 0;
        }

        //角色到达目标时
        if (Mathf.Abs(position.x - targetPosition.x) < cl
            && Mathf.Abs(position.y - targetPosition.y) < cl
            && Mathf.Abs(position.z - targetPosition.z) < cl
                )
        {
            if (!followForever)
                _isRunning = false;
            OnComplete();
        }

        // Zero speed skips both the move and the rotation.
        if (speed == 0 || deltaTime == 0)
        {
            return;
        }

        float moveDistance = speed * deltaTime;
        float totalDistance = (position - targetPosition).magnitude;
        Vector3 currentPosition = default(Vector3);

        //计算出完成一帧运动后的位置
        if (moveDistance < totalDistance)
        {
            // Lerping by moveDistance/totalDistance moves exactly moveDistance toward the target.
            // For example, distance 10, speed 2 and a frame time of 0.5 give a move of 1 and a
            // fraction of 0.1.
            float percentage = moveDistance / totalDistance;
            currentPosition = Vector3.Lerp(position, targetPosition, percentage);
        }
        else
        {
            // When the step would reach the target or pass it, the object snaps onto the target,
            // so arrival is detected next frame.
            currentPosition = targetPosition;
        }
        //设定到transform中
        transform.position = currentPosition;

        if (isRotateToTarget)
            transform.LookAt(targetPosition);
    }

    void OnComplete()
    {
        OnFinishEvents?.Invoke();
    }
}
