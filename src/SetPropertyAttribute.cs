using UnityEngine;

/// <summary>
/// Provides the ability to set or check if a component has been replaced at runtime.
/// </summary>
public class SetPropertyAttribute : PropertyAttribute
{
    /// <summary>
    /// The name of the replaced component, or if the component being set, the name of the variable it will be set to.
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// In the case of a component check, this will indicated that the property is dirty and should be set at runtime. <br/>
    /// In the case of a component set, this will simply force the property drawer to draw.
    /// </summary>
    public bool IsDirty { get; set; } = false;

    /// <summary>
    /// Sets the name of the component, or the property to set at runtime. <br/>
    /// If there are slashes '/' in the name, it will be the path to the component on a sub object.
    /// </summary>
    /// <param name="name">The name or path of the component at runtime or the variable to set.</param>
    public SetPropertyAttribute(string name) => Name = name;
}
