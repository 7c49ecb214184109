using UnityEngine;

/// <summary>
/// Static, so the hint cooldown is read without any instance.
/// </summary>
public class ConfigManager : MonoBehaviour
{
    /// <summary>
    /// 断词提示冷却时间
    /// </summary>
    public static float ShowTipsPathCD = 5f;//断词提示冷却时间
}
