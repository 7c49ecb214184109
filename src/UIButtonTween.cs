using UnityEngine;

/// <summary>
/// 按钮预设动画机制
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Button))]
public class UIButtonTween : PresetTween
{
    /// <summary>
    /// 按钮
    /// </summary>
    private UnityEngine.UI.Button button;

    // Start is called before the first frame update
    void Start()
    {
        this.button = this.GetComponent<UnityEngine.UI.Button>();
        // Bound once, in Start, so every press of the button runs the preset tween.
        this.button.onClick.AddListener(this.RunTween);
    }
}
