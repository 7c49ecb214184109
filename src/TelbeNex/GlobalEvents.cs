//游戏全局事件标准类型
namespace TelbeNex
{
    using UnityEngine;
    //游戏事件
    public static class GlobalEvents
    {
        //全局游戏事件
        public const string GameStart = "game-start";
        /// <summary>
        /// Only these two are const and therefore usable as case labels; the rest are ordinary
        /// static fields that can be reassigned at runtime.
        /// </summary>
        public const string GameComplete = "game-complete";
        public static string OnBackHome = "on-back-home";
        /// <summary>
        /// Internal, so it is visible only inside this assembly.
        /// </summary>
        internal static string OnUseItem = "on-use-item";//使用道具时候
        public static string GameFailed = "game-failed";
        public static string SelectBlockCell = "select-block-cell";
        /// <summary>
        /// Listeners match on the string value, so a sender using this field and one using the
        /// literal "get-coin" reach the same listeners.
        /// </summary>
        public static string GetFlyPoint = "get-coin";
        public static string TryBoardMatchTwo = "try-match-chess";
        public static string RefreshChessSkin = "on-change-skin";
        public static string OnRefreshBoard = "on-refresh-board";
        public static string OnRefreshEditData = "on-refresh-edit-data";
        public static string HideTipsState = "on-hide-tips";

    }


}
