/*
 * Sets the canvas scaler to match height on wide screens and records that in isMatchedHeightFull.
 * Instance points to the most recently awakened instance and is cleared again on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕自适应
/// </summary>
[DefaultExecutionOrder(-1)]
[RequireComponent(typeof(Canvas))]
public class UICanvasFit : MonoBehaviour
{
    public static UICanvasFit Instance;

    /// <summary>
    /// 画布自适应缩放组件
    /// </summary>
    private CanvasScaler canvasScaler;

    /// <summary>
    /// 是否将高度自适应匹配
    /// </summary>
    public bool isMatchedHeightFull;

    void Awake()
    {
        Instance = this;
        this.canvasScaler = this.GetComponent<CanvasScaler>();

        // Width over height: 1080×1920 gives 0.5625 and keeps the scaler's setting, while
        // 1536×2048 gives 0.75 and switches to height.
        if (GetScreenRatioVertical() >= 0.7f)
        {
            this.GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            isMatchedHeightFull = true;
        }
    }

    public float GetScreenRatioVertical()
    {
        return (float)Screen.width / Screen.height;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
