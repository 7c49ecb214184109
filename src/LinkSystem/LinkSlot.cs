/*
 * Models one board position: an emptiness flag, a match id, a grid position and an optional bound
 * chess piece. The slot forwards its id and position to that piece. LinkBoard creates the slots,
 * moves them around its grid and asks them to refresh; searches treat an empty slot as open
 * ground.
 */
using DG.Tweening;
using UnityEngine;

namespace LinkSystem
{
    /// <summary>
    /// 连连看的基础方块
    /// 匹配根据的 id
    /// 2 大道具
    ///     锤子
    ///     红包
    /// </summary>
    public class LinkSlot : ILinkSlot
    {
        /// <summary>
        /// SetItem casts these values straight into the match id.
        /// </summary>
        public enum ItemType
        {
            //默认的 0，道具的 100，自然是正数的
            None = 0,
            Hammer = 1,
            RedPacket = 2,
        }

        public ItemType item = ItemType.None;
        public ILinkChess chess = null;
        public LinkBoard parent;
        /// <summary>
        /// When true the slot is a hole that paths may pass through; BindCell and SetEmpty switch
        /// it.
        /// </summary>
        public bool isEmpty = false;

        public ILinkChess GetCell()
        {
            return chess;
        }

        public Vector2Int GridPosition
        {
            get { return gridPos; }
            set { gridPos = value; }
        }

        /// <summary>
        /// Set through the GridPosition setter and by RefreshCell; it starts at zero until one of
        /// them runs.
        /// </summary>
        public Vector2Int gridPos = Vector2Int.zero;
        public int matchId = 0;

        /// <summary>
        /// isEmpty 表示方块给定的数据是否为空，而不是当前方块的游戏状态
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="isEmpty"></param>
        public LinkSlot(LinkBoard parent, bool isEmpty = false)
        {
            this.parent = parent;
            this.isEmpty = isEmpty;
        }

        /// <summary>
        /// 绑定
        /// </summary>
        /// <param name="blockCell"></param>
        public void BindCell(ILinkChess blockCell = null)
        {
            // Binding null unbinds and turns the slot into a hole.
            chess = blockCell;
            if (blockCell == null)
            {
                isEmpty = true;
                return;
            }

            isEmpty = false;
            // The slot is already marked filled when the piece receives it.
            chess.Init(this);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="duration"></param>
        public void RefreshCell(int x, int y, float duration = 0)
        {
            // The position is stored even without a piece. The piece, if any, gets the same grid
            // position and is moved to the board-space centre over duration.
            gridPos.x = x;
            gridPos.y = y;
            if (chess != null)
            {
                chess.GridPosition = gridPos;
                var localPos = parent.GetLocalPos(x, y);
                chess.MovePosition(localPos, duration);
            }
        }

        public int GetMatchId()
        {
            return matchId;
        }

        public bool IsEmpty()
        {
            return isEmpty;
        }

        public void SetItem(ItemType itemType)
        {
            SetMatchId((int)itemType);
        }

        public void SetMatchId(int matchId = 0)
        {
            // The warning does not stop the write; empty slots still keep the new id.
            if (isEmpty)
            {
                Debug.LogWarning("非空的 slot 才能设置 matchId");
            }

            this.matchId = matchId;

            if (chess != null)
            {
                chess.SetMatchId(this.matchId);
            }
        }

        public void SetEmpty()
        {
            // Drops the piece reference and leaves matchId unchanged.
            isEmpty = true;
            chess = null;
        }
    }
}
