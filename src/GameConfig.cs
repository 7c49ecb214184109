/*
 * Settings asset created from the Common/GameConfig menu, holding the level-select test flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig", menuName = "Common/GameConfig", order = 0)]
public class GameConfig : VelbeTec.SingletonScriptable<GameConfig>
{
    [Header("===== 游戏配置 =====")]
    [Rename("开启选关测试", "#FFFFFF")]
    public bool OpenLevelSelect = false; // 开启选关测试
} // class GameConfig
