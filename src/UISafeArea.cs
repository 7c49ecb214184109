/*
 * Insets a RectTransform from its anchors when IsIPhoneX reports a match: the bottom edge moves up
 * 34 units and the top edge down 52. Otherwise the rect is left flush. Awake applies this once,
 * and UpdateContent can be called again to re-evaluate.
 */
using UnityEngine;

/// <summary>
/// IPHONEX 专用屏幕安全区域设置
/// </summary>
public class UISafeArea : MonoBehaviour 
{
    private RectTransform rect;
    [SerializeField]
    EdgeRect edgeRect = new EdgeRect();
    [Tooltip("全匹配模式,匹配所有边")]
    public bool matchAllMode = true;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        UpdateContent();
    }

    public void UpdateContent()
    {

        // Resetting first means a later call that no longer matches clears any earlier insets.
        edgeRect.left = 0;
        edgeRect.right = 0;
        edgeRect.top = 0;
        edgeRect.bottom = 0;

        if (IsIPhoneX())
        {
            edgeRect.left = 0;
            edgeRect.right = 0;
            edgeRect.top = -52;
            edgeRect.bottom = 34;
        }

        rect.offsetMin = new Vector2(edgeRect.left, edgeRect.bottom);
        rect.offsetMax = new Vector2(edgeRect.right, edgeRect.top);
    }


    public float GetScreenRatioVertical()
    {
        return Screen.width * 1.0f / Screen.height;
    }


    /// <summary>
    /// 判断竖屏模式下是否为iphonex
    /// </summary>
    /// <returns></returns>
    public bool IsIPhoneX()
    {
        string modelStr = SystemInfo.deviceModel;
        // A width-over-height ratio at or below 0.5 counts as a match regardless of the model
        // string; for example, 1080 by 2400 gives 0.45.
        return GetScreenRatioVertical() <= 0.5f || modelStr.Equals("iPhone10,3") || modelStr.Equals("iPhone10,6") || modelStr.Equals("iPhone11,8") || modelStr.Equals("iPhone11,2") || modelStr.Equals("iPhone11,6");
    }

    [System.Serializable]
    public class EdgeRect
    {
        public float left;
        public float right;
        public float top;
        public float bottom;
        public bool Vertical = true;
    }

}
