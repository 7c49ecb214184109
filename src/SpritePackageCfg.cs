/*
 * Holds the skin atlases and map backgrounds as an asset, and returns one by index, clamped to the
 * valid range, or a random atlas.
 */
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// 精灵图片资源的打包
/// </summary>
[CreateAssetMenu(fileName = "AtlasList", menuName = "LianLianKan/SpritePackageCfg", order = 0)]
public class SpritePackageCfg : ScriptableObject
{
    /// <summary>
    /// 所有皮肤
    /// </summary>
    public SpriteAtlas[] atlasArr = new SpriteAtlas[] { };
    /// <summary>
    /// 地图背景集合
    /// </summary>
    public Sprite[] backgrounds = new Sprite[] { };

    public Sprite GetBackGround(int bgId)
    {
        // Out-of-range ids fall back to the nearest end, e.g. bgId 7 with 3 backgrounds returns
        // index 2.
        bgId = Mathf.Clamp(bgId, 0, backgrounds.Length - 1);
        return backgrounds[bgId];
    }

    public SpriteAtlas GetSpriteAtlas(int skinId)
    {
        skinId = Mathf.Clamp(skinId, 0, atlasArr.Length-1);
        return atlasArr[skinId];
    }

    public SpriteAtlas GetRandomOne()
    {
        // The integer overload excludes the upper bound, so every atlas index can be picked.
        int randomIndex = Random.Range(0, atlasArr.Length);
        return atlasArr[randomIndex];
    }
}
