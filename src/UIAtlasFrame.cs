using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

/// <summary>
///注册组件菜单，自定义MonoBehaviour组件会被自动列入Component菜单之下
///这样可以指定组件所在的菜单位置，为了美观可以多个菜单项配置一个此菜单组件
/// </summary>
[AddComponentMenu("UI/Behavior/AtlasFrame")]
public class UIAtlasFrame : MonoBehaviour
{
    /// <summary>
    /// 图片集
    /// </summary>
    public SpriteAtlas atlas;

    /// <summary>
    /// 默认的帧图
    /// </summary>
    public Sprite defaultSprite;

    /// <summary>
    /// 索引模式
    /// </summary>
    [HideInInspector]
    [Tooltip("索引模式，启用后可以使用模板名称字符来设置 index")]
    public bool indexMode;

    /// <summary>
    /// 帧名模板
    /// </summary>
    [Tooltip("icon_*  可以获取 icon_1, icon_3 的帧图名和 index")]
    public string atlasNameTemplate = "*";

    /// <summary>
    /// 索引最大值
    /// </summary>
    [HideInInspector]
    public int indexMax = 99999;

    /// <summary>
    /// 在自身的Awake之后
    /// </summary>
    private bool afterAwake;

    /// <summary>
    /// 索引
    /// </summary>
    [HideInInspector]
    private int _index;

    /// <summary>
    /// 索引
    /// </summary>
    [HideInInspector]
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            //确保取值范围，这里就是为了保险
            if (value < 0)
            {
                value = 0;
            }
            if (value > indexMax)
            {
                value = indexMax;
            }
            //设置属性值
            _index = value;
            //更新帧名字
            this.frameName = GetNameFromTemplate(value);
            // Written again after frameName so the clamped value stands even when the fallback
            // path in ResetImageSprite has set _index to 0.
            _index = value;
        }
    }

    /// <summary>
    /// 帧名称
    /// </summary>
    [HideInInspector]
    private string _frameName = "";

    /// <summary>
    /// 帧名称
    /// </summary>
    [HideInInspector]
    public string frameName
    {
        get
        {
            return _frameName;
        }
        set
        {
            //修改UI
            this.ResetImageSprite(value);
            //记录帧名属性值
            _frameName = value;
        }
    }

    /// <summary>
    /// 脚本创建时初始化
    /// </summary>
    void Awake()
    {
        // Until this is set, sprite changes leave the rect size alone. Only changes made after
        // Awake call SetNativeSize.
        afterAwake = true;
    }

    /// <summary>
    /// 重新设置图片资源并更新图片大小
    /// </summary>
    /// <param name="name">帧名</param>
    /// <returns></returns>
    string ResetImageSprite(string name)
    {
        //从图集读取帧图
        Sprite sprite = this.atlas.GetSprite(name);
        //读取失败时使用默认帧图
        if (sprite == null && defaultSprite)
        {
            //使用默认帧图
            sprite = defaultSprite;
            _index = 0;
        }
        //设置帧图
        GetComponent<Image>().sprite = sprite;
        //从帧图获取尺寸并修改UI尺寸
        if (sprite && this.afterAwake)
        {
            // Resizes the rect to the sprite's own pixel size.
            GetComponent<Image>().SetNativeSize();
        }
        // Null when the atlas has no frame of that name and no default sprite is set.
        return sprite != null ? sprite.name : null;
    }

    string GetNameFromTemplate(int index)
    {
        // Every "*" becomes the decimal index, so "icon_*" with 12 gives "icon_12". A template
        // without "*" yields the same name for every index.
        return atlasNameTemplate.Replace("*", index.ToString());
    }

    #region 功能接口

    /// <summary>
    /// 随机对象的帧
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    public void SetRandomIndex(int min, int max)
    {
        // The integer overload excludes max, so (1, 4) picks 1, 2 or 3. The index setter then
        // clamps the result.
        this.index = UnityEngine.Random.Range(min, max);
    }

    public void SetRandomFrameName()
    {
        var randomIndex = UnityEngine.Random.Range(0, atlas.spriteCount);
        var spriteArray = new Sprite[atlas.spriteCount];
        atlas.GetSprites(spriteArray);
        if (randomIndex >= atlas.spriteCount)
        {
            randomIndex = atlas.spriteCount - 1;
        }
        // GetSprites hands back clones named with a "(Clone)" suffix. The suffix is stripped so
        // the name matches what GetSprite looks up.
        this.frameName = spriteArray[randomIndex].name.Replace("(Clone)", "");
        // The clones were only read for their names.
        foreach (var clone in spriteArray)
        {
            Destroy(clone);
        }
    }
    #endregion
}
