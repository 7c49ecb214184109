using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 保证代码在编辑器中执行[在编辑器的模式下，也会运行]
/// </summary>
[ExecuteInEditMode]
//将执行顺序提前到-1
[DefaultExecutionOrder(-1)]
[AddComponentMenu("UI/Behavior/FrameIndex")]
/// <summary>
/// 帧动画
///  @SerializeField
///这个标签在非 public 的字段上能有所作为：标签会强制 Unity 序列化该成员，让它显示到面板上
/// </summary>
public class UIFrameIndex : MonoBehaviour
{
    public Sprite[] sprites;

    public bool lockedSize = false;

    /// <summary>
    /// 改动图标
    /// </summary>
    [Tooltip("改动的目标图标，不填写则自动获取默认值")]
    public Image targetImage;

    [SerializeField]
    private int _index;

    /// <summary>
    /// 索引
    /// </summary>
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            //限制索引最大值为图集大小
            if (value > (sprites.Length - 1))
            {
                // With four sprites, 7 becomes 3 and -1 becomes 0.
                value = (sprites.Length - 1);
            }
            //限制索引最小值
            if (value < 0)
            {
                value = 0;
            }
            UpdateFromIndex(value);
            _index = value;
        }
    }

    /// <summary>
    /// 获取Image资源图像
    /// </summary>
    /// <returns></returns>
    Image GetImage()
    {
        if (targetImage == null)
        {
            // Falls back to the Image on this object when none is assigned, and keeps it.
            targetImage = GetComponent<Image>();
        }
        return targetImage;
    }

    /// <summary>
    /// 修改Image帧动画
    /// </summary>
    /// <param name="value"></param>
    void UpdateFromIndex(int value)
    {
        //获取图像对象
        var img = GetImage();
        // An empty slot leaves the current sprite in place while _index still takes the new value.
        if (sprites[value])
        {
            img.sprite = this.sprites[value];
            //根据下标修改图片大小
            if (!lockedSize)
            {
                // Resizes the rect to the sprite's pixel size unless lockedSize is set.
                img.SetNativeSize();
            }
        }
    }

    /// <summary>
    /// 脚本创建时被调用
    /// </summary>
    void Awake()
    {
        // Fetched in Awake so targetImage is filled in edit mode too, and before default-order
        // scripts run.
        GetImage();
    }
}
