using UnityEngine;

/// <inheritdoc />
/// <summary>
/// 使用此修饰符可为Inspector面板修改变量名称，支持HTML颜色
/// 使用方法：
/// [Rename("new name")]
/// [Rename("new name","#FF0000")]
/// </summary>
public class RenameAttribute : PropertyAttribute
{
    public string name = "";
    /// <summary>
    /// Black is used when only a name is given. The color string is stored without any check.
    /// </summary>
    public string htmlColor = "#000000";

    public RenameAttribute(string name)
    {
        this.name = name;
    }

    public RenameAttribute(string name, string htmlColor)
    {
        this.name = name;
        this.htmlColor = htmlColor;
    }
}

/// <inheritdoc />
/// <summary>
/// 使用此修饰符可为Inspector面板添加标题，支持HTML颜色
/// 使用方法：
/// [Title("my group title")]
/// [Title("my group title","#FF0000")]
/// </summary>
public class TitleAttribute : PropertyAttribute
{
    public string title = "";
    /// <summary>
    /// A gray title is used when no color is given.
    /// </summary>
    public string htmlColor = "#B3B3B3";

    public TitleAttribute(string title)
    {
        this.title = title;
    }

    public TitleAttribute(string title, string htmlColor)
    {
        this.title = title;
        this.htmlColor = htmlColor;
    }
}

/// <inheritdoc />
/// <summary>
/// 使用此修饰符可在编辑模式修改变量名称，不支持HTML颜色
/// 使用方法：
/// [RenameInEditor("new name")]
/// </summary>
public class RenameInEditorAttribute : PropertyAttribute
{
    public string name = "";

    public RenameInEditorAttribute(string name)
    {
        this.name = name;
    }
}
