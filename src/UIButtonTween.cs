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

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        this.button = this.GetComponent<UnityEngine.UI.Button>();
        // Bound once, in Awake, so every press of the button runs the preset tween; PresetTween's
        // own Start still keeps the scale.
        this.button.onClick.AddListener(this.RunTween);
    }
}
