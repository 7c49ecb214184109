/*
 * Makes this object trail a target. Each frame it eases toward the target's position plus
 * pinOffset, turned by the target's yaw. It also eases its rotation to the target's yaw, with
 * pitch and roll from defaultRotation, or looks straight at the target while isLookAt is set.
 * Follow and UnFollow switch tracking on and off, and the timed helpers use Invoke to restore the
 * look mode and speed multiplier later.
 */
using UnityEngine;

public class BhvCameraFollow : MonoBehaviour
{
    public bool followAtStart = true;
    public float followLerpSpeed = 2f;
    /// <summary>
    /// Multiplier on followLerpSpeed; SetRotateSpeedUp raises it to 5 until SetRotateLerpDefault
    /// sets it back to 1.
    /// </summary>
    private float followLerpSpeedPlus = 1f;
    public Vector3 pinOffset;
    public Vector3 defaultRotation;
    public Transform followTarget;
    public bool isLookAt;
    private bool isFollow;

    private void Start()
    {
        if (followAtStart && followTarget)
        {
            Follow(followTarget, pinOffset);
        }
    }

    public void Follow(Transform target, Vector3 offset)
    {
        followTarget = target;
        pinOffset = offset;
        isFollow = true;
    }

    public void UnFollow()
    {
        followTarget = null;
        pinOffset = new Vector3(0, 0, 0);
        isFollow = false;
    }

    /// <summary>
    /// Snaps straight to the follow point with no easing; followTarget must be set.
    /// </summary>
    public void ForceSetPostion()
    {
        Vector3 pos = Quaternion.AngleAxis(followTarget.eulerAngles.y, Vector3.up) * pinOffset +
                      followTarget.position;
        transform.position = pos;
    }

    /// <summary>
    /// Invoke finds the reset by method name, so renaming SetLookAtDefault stops the reset; a new
    /// call does not cancel a reset still pending from an earlier one.
    /// </summary>
    public void SetLookAtDelay(float time)
    {
        isLookAt = true;
        Invoke("SetLookAtDefault", time);
    }

    public void SetRotateSpeedUp(float time)
    {
        followLerpSpeedPlus = 5;
        Invoke("SetRotateLerpDefault", time);
    }

    void SetLookAtDefault()
    {
        isLookAt = false;
    }

    void SetRotateLerpDefault()
    {
        followLerpSpeedPlus = 1;
    }

    void Update()
    {
        if (!followTarget || !isFollow) return;
        Vector3 pos = Quaternion.AngleAxis(followTarget.eulerAngles.y, Vector3.up) * pinOffset +
                      followTarget.position;
        // Only the target's yaw is used from this rotation; x and z come from defaultRotation
        // below.
        var rotation = Quaternion.LookRotation(followTarget.forward, Vector3.up).eulerAngles;

        float lerpSpeed = followLerpSpeed * followLerpSpeedPlus;

        if (isLookAt)
        {
            transform.LookAt(followTarget, Vector3.up);
        }
        else
        {
            var rota = new Vector3(defaultRotation.x, rotation.y, defaultRotation.z);
            transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, rota.x,
                    Time.deltaTime * lerpSpeed),
                Mathf.LerpAngle(transform.eulerAngles.y, rota.y, Time.deltaTime * lerpSpeed),
                Mathf.LerpAngle(transform.eulerAngles.z, rota.z, Time.deltaTime * lerpSpeed));
        }

        // A Lerp with t = deltaTime × speed closes that fraction of the gap each frame, e.g. speed
        // 2 at 60 fps moves about 3% of the way.
        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * lerpSpeed);
    }
}
