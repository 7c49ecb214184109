using System;
using UnityEngine;

/// <summary>
/// 在 Inspector 面板方法上
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
    /// <summary>
    /// Marker only; an editor drawer turns marked methods into Inspector buttons.
    /// </summary>
    public EditorButtonAttribute()
    {
        
    }
}
