/*
 * A ScriptableObject asset holding global feature switches: ad-type toggles, NoAds button
 * visibility, the rate-game popup and the level at which that popup appears.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using VelbeTec;
//全局游戏功能开关
[CreateAssetMenu(fileName = "SdkConfig", menuName = "Common/SdkConfig", order = 0)]
public class SdkConfig : SingletonScriptable<SdkConfig>
{
    [System.Serializable]
    public class  AdSettings  {
        [Rename("全局插屏", "white"), Tooltip("全局插屏，影响全局所有插屏开启")] public bool inter_ad_enabled = true;
        [Rename("全局Banner", "white"), Tooltip("全局Banner，影响全局所有Banner开启")]public bool banner_ad_enabled = true;
        [Rename("激励开关", "white"), Tooltip("全局激励视频，影响全局所有激励视频开启")] public bool video_ad_enabled = true;
    }
    /// <summary>
    /// Created inline so the nested settings exist on a fresh asset.
    /// </summary>
    public AdSettings adSettings = new AdSettings();


    [Rename("NoAds按钮显示", "white")] public bool enabledNoAdsButton = true;

    [Rename("评价弹窗", "white")] public bool enabledRateGame = true;
    [Rename("显示评价弹窗的关卡数", "white"), Tooltip("默认从第0关开始")] public int rankShowLevel = 1;
}
