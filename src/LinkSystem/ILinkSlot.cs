/*
 * Contract for one board cell: it holds a grid position and match id, reports emptiness, and
 * binds, refreshes or clears the piece it shows.
 */
using UnityEngine;

namespace LinkSystem
{
    /// <summary>
    /// 连连看棋盘上的一个格子
    /// </summary>
    public interface ILinkSlot
    {
        Vector2Int GridPosition { get; set; }
        bool IsEmpty();
        int GetMatchId();
        void SetMatchId(int matchId = 0);
        void BindCell(ILinkChess chess = null);
        void RefreshCell(int x, int y, float duration = 0);
        void SetEmpty();
        ILinkChess GetCell();
    }
}
