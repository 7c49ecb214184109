/*
 * Orbits a rig by mouse drag and zooms it with the scroll wheel. Update turns input into a target
 * rotation and a zoom scaler, and LateUpdate eases the transform and the child camera toward them
 * each frame. SetCameraState and ResetCamera set the same targets from code, so input and scripted
 * moves share one path. Input can be turned off entirely, per axis, or while the pointer is over
 * UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraSurround : MonoBehaviour
{
    public float           limitTop        = 7.3f;
    public float           limitBottom     = 0;
    public bool            enableInput     = true;
    public Camera          mCamera;
    public Vector3         targetEulerAngles;
    [Header("===== 相机移动缩放速度 =====")] public float dragSpeed    = 1;
    public                                           float scrollSpeed  = 1;
    public                                           float cameraScaler = 1f;

    [Header("===== 控制开关 =====")] public bool enableScroll = true;
    public                                  bool enableDragV  = true;
    public                                  bool enableDragH  = true;

    [Tooltip("是否对点击到了UI元素而进行block")] public bool isUIBlock = false;

    /// <summary>
    /// The value (-1,-1,-1) marks that there is no previous frame, so the first frame of a press
    /// only records the position and does not rotate.
    /// </summary>
    private Vector3 _lastMousePosition = new Vector3(-1f, -1f, -1f);
    private Vector3 _defaultMousePos   = new Vector3(-1f, -1f, -1f);

    /// <summary>
    /// Awake captures these as the base values that cameraScaler multiplies, so a scaler of 1
    /// restores them.
    /// </summary>
    private float _originCameraFov, _originCameraSize;

    private void Awake()
    {
        targetEulerAngles = transform.eulerAngles;
        mCamera = GetComponentInChildren<Camera>();
        _originCameraFov = mCamera.fieldOfView;
        _originCameraSize = mCamera.orthographicSize;
    }

    public void ResetCamera()
    {
        SetCameraState(Vector3.zero, 1);
    }

    public void SetCameraState(Vector3 angles, float scaler)
    {
        cameraScaler = scaler;
        targetEulerAngles = angles;
    }

    private void Update()
    {
        if (!enableInput)
            return;

        // A UI hit skips the whole Update, including the scroll and the middle-click reset.
        if (isUIBlock && IsClickUI())
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Vector3 d = Input.mousePosition - _lastMousePosition;

            if (!enableDragV) d.y = 0;
            if (!enableDragH) d.x = 0;

            if (!_lastMousePosition.Equals(_defaultMousePos))
            {
                // Pixels become degrees at 0.2 each, capped at 15 per frame: a 40 px move turns
                // 8°, while a 100 px move turns only 15°.
                d *= 0.2f;
                d.x = Mathf.Clamp(d.x, -15, 15);
                d.y = Mathf.Clamp(d.y, -15, 15);

                targetEulerAngles.y += d.x;
                // Upward mouse motion lowers the x angle.
                targetEulerAngles.x -= d.y;

                // Yaw stays within -180..180, so a yaw of 185 becomes -175.
                if (targetEulerAngles.y > 180)
                {
                    targetEulerAngles.y -= 360;
                }
                else if (targetEulerAngles.y < -180)
                {
                    targetEulerAngles.y += 360;
                }

                // Unlike yaw, pitch is clamped between limitBottom and limitTop.
                targetEulerAngles.x = Mathf.Clamp(targetEulerAngles.x, limitBottom, limitTop);
            }

            _lastMousePosition = Input.mousePosition;
        }
        else
        {
            _lastMousePosition = _defaultMousePos;
        }

        if (enableScroll)
        {
            //获取滚轮滚动  
            float axis = Input.GetAxis("Mouse ScrollWheel");

            if (axis != 0)
            {
                // The scaler changes by axis*14*deltaTime and is held in 0.1..2. For example, axis
                // 0.1 at 60 fps adds about 0.023.
                cameraScaler = Mathf.Clamp(cameraScaler + axis * 14 * Time.deltaTime, 0.1f, 2.0f);
            }
        }

        //每当鼠标按下，重置位置  
        if (Input.GetMouseButtonDown(2))
        {
            // A middle click returns the angles to zero and the scaler to 1.
            ResetCamera();
        }
    }

    private void LateUpdate()
    {
        var eulerAngles = transform.eulerAngles;
        // LerpAngle takes the shorter way around 360°, and a factor of deltaTime*8 covers about
        // 13% of the remaining gap per frame at 60 fps.
        eulerAngles.x = Mathf.LerpAngle(eulerAngles.x, targetEulerAngles.x, Time.deltaTime * 8f);
        eulerAngles.y = Mathf.LerpAngle(eulerAngles.y, targetEulerAngles.y, Time.deltaTime * 8f);
        transform.eulerAngles = eulerAngles;

        if (mCamera)
        {
            // Both the orthographic size and the field of view follow the scaler, so zoom works in
            // either projection: a base field of view of 60 with scaler 0.5 eases toward 30.
            mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize, _originCameraSize * cameraScaler, Time.deltaTime * 8f);
            mCamera.fieldOfView = Mathf.Lerp(mCamera.fieldOfView, _originCameraFov * cameraScaler, Time.deltaTime * 8f);
        }
    }

    private bool IsClickUI()
    {
        if (EventSystem.current != null)
        {
            var pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);
            // Any raycast hit through the EventSystem's raycasters counts as UI, and when there is
            // no EventSystem nothing blocks input.
            return results.Count > 0;
        }

        return false;
    }
}
