/*
 * Contract for a piece drawn in a cell: it holds a grid position, binds to a slot, moves, changes
 * match id, shows tips and removes itself.
 */
using UnityEngine;

namespace LinkSystem
{
    /// <summary>
    /// 格子上显示的棋子
    /// </summary>
    public interface ILinkChess
    {
        Vector2Int GridPosition { get; set; }
        void Init(ILinkSlot slot);
        void MovePosition(Vector2 localPos, float duration);
        void SetMatchId(int id);
        void SetTipsAnimation(bool active = false);
        void RemoveSelf();
    }
}
