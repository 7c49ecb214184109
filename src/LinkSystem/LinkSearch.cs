/*
 * Searches for link-game paths on a jagged slot grid that join two cells with at most two turns.
 * Only empty cells, or cells one step outside the board, may lie on the way. MatchBlock tests a
 * straight segment and MatchBlockOne tries the two L-shaped corners. MatchBlockTwo first tries
 * straight, then one corner, then walks out from the source in four directions through empty
 * cells, testing each cell as a first corner with MatchBlockOne. Results hold only the corner
 * points; the ILinkChess overload adds both endpoints. The static scratch list is shared by every
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LinkSystem
{
    /// <summary>
    /// 输入一个 2d 数组，寻找有没有连连看的解
    /// </summary>
    public class LinkSearch
    {
        /// <summary>
        /// Scratch list for corner points; MatchBlockTwo clears it on entry and copies it into the
        /// array it returns.
        /// </summary>
        private static List<Vector2Int> _tempList = new List<Vector2Int>();

        /// <summary>
        /// 假定匹配 id 按照 0+ 的连续正数 id。
        /// </summary>
        /// <param name="matchId"></param>
        /// <returns></returns>
        public static ChessItemType IsMatchItemId(int matchId)
        {
            //假定这里暂定为 100 上为道具 id，那么可以制定的是这里属于 LinkSlot 的一种扩展类型。
            switch (matchId)
            {
                // Only the RedPacket and Hammer values map to items; every other id returns None.
                case (int)ChessItemType.RedPacket:
                    return ChessItemType.RedPacket;
                case (int)ChessItemType.Hammer:
                    return ChessItemType.Hammer;
            }

            return ChessItemType.None;
        }

        /// <summary>
        /// 【单通】判定两个坐标是否可以通过
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="srcPt"></param>
        /// <param name="destPt"></param>
        /// <param name="ignoreBlock"></param>
        /// <returns></returns>
        static bool MatchBlock(ILinkSlot[][] dataList, Vector2Int srcPt, Vector2Int destPt, bool ignoreBlock = false)
        {
            // Cells that share neither x nor y cannot be joined by one straight segment.
            if ((srcPt.x != destPt.x) && (srcPt.y != destPt.y))
            {
                return false;
            }

            int start, end;

            if (srcPt.x == destPt.x)
            {
                // With ignoreBlock set, any aligned pair passes without scanning.
                if (ignoreBlock)
                {
                    return true;
                }

                start = srcPt.y < destPt.y ? srcPt.y : destPt.y;
                end = srcPt.y > destPt.y ? srcPt.y : destPt.y;

                // Endpoints are excluded, so only cells strictly between them must be empty.
                // Adjacent cells skip the loop and pass. Off-board cells count as open.
                start += 1;
                for (; start < end; start++)
                {
                    if (!IsOverRangeBoard(dataList, srcPt.x, start) && (!dataList[srcPt.x][start].IsEmpty()))
                    {
                        return false;
                    }
                }
            }
            else if (srcPt.y == destPt.y)
            {
                if (ignoreBlock)
                {
                    return true;
                }

                start = srcPt.x < destPt.x ? srcPt.x : destPt.x;
                end = srcPt.x > destPt.x ? srcPt.x : destPt.x;

                start += 1;
                for (; start < end; start++)
                {
                    if (!IsOverRangeBoard(dataList, start, srcPt.y) && (!dataList[start][srcPt.y].IsEmpty()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        static bool IsOverRangeBoard(ILinkSlot[][] dataList, int x = 0, int y = 0)
        {
            // The column count is taken from dataList[0], so every column is assumed to have the
            // same length.
            return x < 0 || x >= dataList.Length || y < 0 || y >= dataList[0].Length;
        }

        /// <summary>
        /// Sentinel that MatchBlockOne returns when no corner works.
        /// </summary>
        public static Vector2Int ERROR_VALUE = new Vector2Int(-999, -999);

        static Vector2Int MatchBlockOne(ILinkSlot[][] dataList, Vector2Int srcPt, Vector2Int destPt,
            bool ignoreBlock = false)
        {
            //转角斜边不能通过
            if (srcPt.x == destPt.x || srcPt.y == destPt.y)
            {
                return ERROR_VALUE;
            }

            //当前检查的转移点， st 的 x 坐标 + en 的 y 坐标
            var curChkPt = new Vector2Int(srcPt.x, destPt.y);
            // The corner must be empty or off the board, so a path can turn in the ring around the
            // grid.
            var curChkValid = (ignoreBlock || IsOverRangeBoard(dataList, curChkPt.x, curChkPt.y) ||
                               dataList[curChkPt.x][curChkPt.y].IsEmpty());

            if (curChkValid)
            {
                var isMatch1 = MatchBlock(dataList, srcPt, curChkPt, ignoreBlock);
                // The second segment is checked only if the first one is clear.
                var isMatch2 = isMatch1 ? MatchBlock(dataList, curChkPt, destPt, ignoreBlock) : isMatch1;

                if (isMatch1 && isMatch2)
                {
                    return curChkPt;
                }
            }

            //st 的 y 坐标 + en 的 x 坐标
            //检查的转移点 2
            curChkPt = new Vector2Int(destPt.x, srcPt.y);
            curChkValid = (ignoreBlock || IsOverRangeBoard(dataList, curChkPt.x, curChkPt.y) ||
                           dataList[curChkPt.x][curChkPt.y].IsEmpty());

            if (curChkValid)
            {
                var isMatch1 = MatchBlock(dataList, srcPt, curChkPt, ignoreBlock);
                var isMatch2 = isMatch1 ? MatchBlock(dataList, curChkPt, destPt, ignoreBlock) : isMatch1;

                if (isMatch1 && isMatch2)
                {
                    return curChkPt;
                }
            }

            return ERROR_VALUE;
        }

        /// <summary>
        /// 对棋盘的移动操作
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="direction"></param>
        /// <param name="loop"></param>
        public static void MoveBoard(ILinkSlot[][] dataList, Vector2Int direction, bool loop = false)
        {
        }

        /// <summary>
        /// 把棋盘推向边界。
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="direction"></param>
        public static void MoveBoardAlginEdge(ILinkSlot[][] dataList, Vector2Int direction)
        {
        }

        /// <summary>
        /// 【双通】检查存在性，并产生最短路由
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="srcPt"></param>
        /// <param name="destPt"></param>
        /// <param name="ignoreBlock"></param>
        /// <returns></returns>
        public static Vector2Int[] MatchBlockTwo(ILinkSlot[][] dataList, Vector2Int srcPt, Vector2Int destPt,
            bool ignoreBlock = false)
        {
            _tempList.Clear();
            // A null or empty grid, or an endpoint off the board, returns null, which means no
            // path. Corners, unlike endpoints, may lie off the board.
            if (dataList == null || dataList.Length == 0)
            {
                return null;
            }

            if (srcPt.x < 0 || srcPt.x >= dataList.Length || srcPt.y < 0 || srcPt.y >= dataList[0].Length)
            {
                return null;
            }

            if (destPt.x < 0 || destPt.x >= dataList.Length || destPt.y < 0 || destPt.y >= dataList[0].Length)
            {
                return null;
            }

            //判定不需要转角
            if (MatchBlock(dataList, srcPt, destPt, ignoreBlock))
            {
                // A non-null empty array means a straight connection with no corners, unlike null,
                // which means no path.
                return _tempList.ToArray();
            }

            //1.直接转角
            //计算两个选中方块的位置上的转换点。
            var matchOneBlock = MatchBlockOne(dataList, srcPt, destPt, ignoreBlock);
            // One corner gives a one-element result, e.g. [(1,4)] for the example in
            // MatchBlockOne.
            if (!matchOneBlock.Equals(ERROR_VALUE))
            {
                _tempList.Add(matchOneBlock);
                return _tempList.ToArray();
            }

            //========
            //2.垂直相通
            //2.1就是选中方块正上方的格子（无论该格子是什么状态）
            //2.2一直往正上方寻找，只要路上都是空白的，终点可以是空白的也可以有方块
            //2.3查找第一个方块
            //2.4上面的几点都成立
            var i = srcPt.y + 1;
            // Walks upward while cells are empty. Index Length is one step past the top edge and
            // still counts as a turning point. The walk stops at the first filled cell. Each cell
            // reached has a clear straight segment back to src, so a one-corner link from it to
            // dest completes a two-corner path: [first corner, second corner].
            for (; i <= dataList[srcPt.x].Length; i++)
            {
                if (i != dataList[srcPt.x].Length && dataList[srcPt.x][i].IsEmpty() == false)
                {
                    break;
                }

                var chkNewPt = new Vector2Int(srcPt.x, i);
                var matchResult = MatchBlockOne(dataList, chkNewPt, destPt, false);
                if (!matchResult.Equals(ERROR_VALUE))
                {
                    _tempList.Add(chkNewPt);
                    _tempList.Add(matchResult);
                    return _tempList.ToArray();
                }
            }

            //2.5一直往正下方寻找，只要路上都是空白的，终点可以是空白的也可以有方块
            //2.6查找第一个方块
            //2.7上面的几点都成立
            i = srcPt.y - 1;
            // Same walk downward, allowing one step below the board at index -1.
            for (; i >= -1; i--)
            {
                if (i != -1 && dataList[srcPt.x][i].IsEmpty() == false)
                {
                    break;
                }

                var chkNewPt = new Vector2Int(srcPt.x, i);
                var matchResult = MatchBlockOne(dataList, chkNewPt, destPt, false);
                if (!matchResult.Equals(ERROR_VALUE))
                {
                    _tempList.Add(chkNewPt);
                    _tempList.Add(matchResult);
                    return _tempList.ToArray();
                }
            }

            //========
            //3.水平相通
            //3.1就是选中方块正右方的格子（无论该格子是什么状态）
            //3.2一直往正右方寻找，只要路上都是空白的，终点可以是空白的也可以有方块
            //3.3查找第一个方块
            //3.4上面的几点都成立
            i = srcPt.x + 1;
            // Same walk along x to the right, allowing one column past the board.
            for (; i <= dataList.Length; i++)
            {
                if (i != dataList.Length && dataList[i][srcPt.y].IsEmpty() == false)
                {
                    break;
                }

                var chkNewPt = new Vector2Int(i, srcPt.y);
                var matchResult = MatchBlockOne(dataList, chkNewPt, destPt, false);
                if (!matchResult.Equals(ERROR_VALUE))
                {
                    _tempList.Add(chkNewPt);
                    _tempList.Add(matchResult);
                    return _tempList.ToArray();
                }
            }

            //3.5一直往正左方寻找，只要路上都是空白的，终点可以是空白的也可以有方块
            //3.6查找第一个方块
            //3.7上面的几点都成立
            i = srcPt.x - 1;
            // Same walk to the left, allowing index -1.
            for (; i >= -1; i--)
            {
                if (i != -1 && dataList[i][srcPt.y].IsEmpty() == false)
                {
                    break;
                }

                var chkNewPt = new Vector2Int(i, srcPt.y);
                var matchResult = MatchBlockOne(dataList, chkNewPt, destPt, false);
                if (!matchResult.Equals(ERROR_VALUE))
                {
                    _tempList.Add(chkNewPt);
                    _tempList.Add(matchResult);
                    return _tempList.ToArray();
                }
            }

            // The directions are tried in the order up, down, right, left, and the first route
            // found is returned; routes are not compared by length.
            return null;
        }

        /// <summary>
        /// Adds both endpoints around the corner points, so a one-corner match yields three points,
        /// e.g. src, corner, dest. Any failure sets result to an empty array and returns false.
        /// </summary>
        public static bool MatchBlockTwo(ILinkSlot[][] cellList, ILinkChess src, ILinkChess dest, out Vector2Int[] result)
        {
            if (src == null || dest == null)
            {
                result = new Vector2Int[0];
                return false;
            }

            var path = MatchBlockTwo(cellList, src.GridPosition, dest.GridPosition, false);

            if (path == null)
            {
                result = new Vector2Int[0];
                return false;
            }

            var fullPath = new List<Vector2Int>();
            fullPath.Add(src.GridPosition);
            for (int j = 0; j < path.Length; j++)
            {
                fullPath.Add(path[j]);
            }

            fullPath.Add(dest.GridPosition);
            result = fullPath.ToArray();
            return true;
        }

        /// <summary>
        /// 类似【洗牌】操作，重新生成整个棋盘数据
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="idList"></param>
        public static void GenerateBoard(ILinkSlot[][] dataList, int[] idList)
        {
        }

        public static void ShuffleBoard(ILinkSlot[][] dataList)
        {
        }

        /// <summary>
        /// 判定是否有解 （消行、消列、分割棋盘）
        /// 
        /// ///121资源块且空白块随机排列在 8列 × 15行 的地图中。
        /// 限定只有两个元素的转角设计，也就是说 x,y 不会保持在直线上。
        /// 右上角坐标是 x+，y+
        /// 左下角坐标是 x-，y-
        /// （5，7）  （9，8）
        /// （5，3）  （9，2）
        /// </summary>
        /// <returns></returns>
        public static bool CheckHasSolution()
        {
            return false;
        }
    }
}
