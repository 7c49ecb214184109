/*
 * Keeps a link-match board as a jagged array of slots indexed [x][y], and arranges the pieces on
 * it. Init parses a size-and-layout string and sizes the grid and cell geometry through
 * SetBoardSize. It then creates one slot per position, and FillMatchId gives the filled slots ids
 * in pairs and calls CheckSolution, which reshuffles until LinkSearch finds a connectable pair.
 * CheckMoveCommand steps through the list built by SetupBoardCommand, one command per call, and
 * rearranges slotList through ArrayTool. Refresh rewrites each slot's GridPosition from its array
 * index and moves its piece to GetLocalPos. The scratch lists used by ShuffleData are static, so
 * every board shares them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using VelbeTec;

namespace LinkSystem
{
    /// <summary>
    /// 连连看的基础棋盘类
    /// 1、匹配（数据连通性）
    /// 2、洗牌（随机位置）
    /// 3、替换（基础逻辑）
    /// 4、构建棋盘（给定数据结构）
    /// </summary>
    public class LinkBoard
    {
        #region 正式使用的属性

        /// <summary>
        /// board 数据，交由 renderer 进行摆放和渲染，所以 renderer 需要注意维护这个数据。
        /// </summary>
        public ILinkSlot[][] slotList = new LinkSlot[0][];

        /// <summary>
        /// 最后匹配成功的，第一个cell。
        /// </summary>
        public ILinkSlot[] lastMatchableFirstSlots;

        /// <summary>
        /// 行数
        /// </summary>
        public int row = 8;

        /// <summary>
        /// 列数
        /// </summary>
        public int col = 8;

        /// <summary>
        /// 棋盘尺寸
        /// </summary>
        public Vector2 boardSize = Vector2.one;

        /// <summary>
        /// 每一个 cell 的尺寸
        /// </summary>
        public float cellSize = 1;

        /// <summary>
        /// 棋盘的左下角，用来计算每个 cell 的起始坐标。
        /// </summary>
        private Vector2 _leftMinPosition = Vector2.zero;

        /// <summary>
        /// Holds the layout string last passed to Init.
        /// </summary>
        private string _curBoardData = "";
        /// <summary>
        /// Ids that FillMatchId hands out in pairs; Init replaces this default through
        /// UpdatePoolMatchIds before any filling.
        /// </summary>
        private int[] pairIdArray = new int[] { 0, 1, 2, 3 };

        /// <summary>
        /// 最大的匹配id，超过这个id就是道具匹配 id
        /// </summary>
        public const int MatchIdMax = 28;

        /// <summary>
        /// 命令队列（优化的地方）
        /// 困难的地方：
        /// 1、launch 起始条件 => start 指令
        /// 2、命令有前后的条件关系 => 策划的规则不够清晰
        /// 3、命令是循环的 => 玩过的重新开始
        /// </summary>
        List<string> commandList = new List<string>();

        /// <summary>
        /// Command that CheckMoveCommand is running; SetupBoardCommand replaces this start value
        /// with an empty string.
        /// </summary>
        string currentCommand = "wait,3";
        /// <summary>
        /// The last of up/down/left/right that ran, which vertical and horizontal turn around.
        /// </summary>
        string prevMoveCommand = "";
        /// <summary>
        /// Index into commandList; CheckMoveCommand increments it before reading, so index 0
        /// ("start") is skipped and the first real command runs first.
        /// </summary>
        int currentCommandIndex = 0;
        /// <summary>
        /// True while a "keep" makes CheckMoveCommand re-run the previous command on each call
        /// until commandWaitCount runs out.
        /// </summary>
        bool currentKeepCommand = false;
        /// <summary>
        /// Calls left to count down for a wait or keep command.
        /// </summary>
        int commandWaitCount = 0;

        /// <summary>
        /// Filled cells in the layout string at Init, counted before FillMatchId may empty one slot
        /// to make the count even.
        /// </summary>
        public int cellMaxCount = 0;
        /// <summary>
        /// Filled slots counted by the last Refresh.
        /// </summary>
        public int curCellCount = 0;

        /// <summary>
        /// Static scratch lists reused by ShuffleData; all LinkBoard instances share them and each
        /// call clears them first.
        /// </summary>
        private static List<Vector2Int> tempVector2IntList = new List<Vector2Int>();
        private static List<ILinkSlot> tempSlotsList = new List<ILinkSlot>();

        /// <summary>
        /// 更新连连看的匹配 id 列表，id 按顺序为 0 - curPair
        /// 1、把 0 - idMax 的 id 进行随机数排序。
        /// 2、取出 0 - curPair 的 id 给 idPairArray
        /// 3、此时 idPairArray 是一个随机的顺序集。
        /// </summary>
        /// <param name="curPair"></param>
        /// <param name="maxPair"></param>
        void UpdatePoolMatchIds(int curPair, int maxPair)
        {
            // unusedIds starts as the ids 0 to MatchIdMax - 1. pickedIds collects the picks.
            List<int> unusedIds = new List<int>();
            List<int> pickedIds = new List<int>();
            for (int i = 0; i < MatchIdMax; i++)
            {
                unusedIds.Add(i);
            }

            // Draws curPair distinct ids without replacement, e.g. curPair 3 might give 17, 4 and
            // 22. With curPair above MatchIdMax the list runs dry and indexing the empty list
            // throws.
            for (int i = 0; i < curPair; i++)
            {
                var index = UnityEngine.Random.Range(0, unusedIds.Count);
                var targetId = unusedIds[index];
                // Removing by value is exact because each id appears once in the list.
                unusedIds.Remove(targetId);
                pickedIds.Add(targetId);
            }

            pairIdArray = pickedIds.ToArray();
        }

        #endregion

        /// <summary>
        /// 1、填补行/列上的空格，产生一个 2d 数组。
        /// 2、外部需要刷新。
        /// </summary>
        /// <param name="boardData">27x27:1111..101</param>
        /// <param name="idPairsCount">使用的 id 数量</param>
        /// <param name="boardSize">棋盘尺寸</param>
        /// <param name="boardOriginPos">棋盘原点的位置</param>
        public void Init(string boardData, int idPairsCount, Vector2 boardSize,
            Vector2 boardOriginPos = new Vector2())
        {
            _curBoardData = boardData;

            // Expected form is "AxB:flags". For "3x2:110111", dataListSizeInfo is ["3","2"] and
            // the flags are six chars. A string without ':' throws when reading dataList[1].
            string[] dataList = boardData.Split(':');
            string[] dataListSizeInfo = dataList[0].Split('x');
            char[] dataListVal = dataList[1].ToCharArray();

            int newCol = 0;
            int newRow = 0;

            // A number that fails to parse stays 0. The first number is passed as SetBoardSize's
            // row argument, so it becomes slotList's outer length (x).
            int.TryParse(dataListSizeInfo[0], out newCol);
            int.TryParse(dataListSizeInfo[1], out newRow);

            // Ids are picked before the slots exist, so FillMatchId has its pool ready.
            UpdatePoolMatchIds(idPairsCount, MatchIdMax);
            SetBoardSize(newCol, newRow, boardSize, boardOriginPos);

            int cellCount = 0;

            // Flags are read x-major: valIndex = x * height + y. For "3x2:110111", slot (1,0)
            // reads index 2, which is '0', so it is empty, and cellCount ends at 5. Flags shorter
            // than the grid leave the trailing slots empty.
            for (int x = 0; x < slotList.Length; x++)
            {
                for (int y = 0; y < slotList[x].Length; y++)
                {
                    var valIndex = x * slotList[x].Length + y;
                    var isEmpty = (valIndex >= dataListVal.Length || dataListVal[valIndex] == '0');
                    slotList[x][y] = new LinkSlot(this, isEmpty);
                    if (!isEmpty)
                    {
                        cellCount++;
                    }
                }
            }

            // In the example above this stays 5, although FillMatchId then empties one slot so
            // that 4 can be paired.
            cellMaxCount = cellCount;

            // Assigns ids and then runs CheckSolution; pieces are not bound or placed here, so the
            // caller still has to Refresh.
            FillMatchId();
        }

        /// <summary>
        /// 道具增量产生。
        /// </summary>
        /// <param name="chessItem"></param>
        public void AddItemRandomOnBoard(ChessItemType chessItem)
        {
            GetSlots();
            // Overwrites a random same-id pair with the item id, so the item arrives as a matching
            // pair and no other pair is split.
            var candidates = GetSameMatchIdSlots();

            // Null means fewer than two filled slots.
            if (candidates != null)
            {
                candidates[0].SetMatchId((int)chessItem);
                candidates[1].SetMatchId((int)chessItem);
            }
        }

        public ILinkSlot[] GetSameMatchIdSlots(bool matchItemBlock = false)
        {
            var candidates = GetSlots();
            // With matchItemBlock set, slots whose id is 100 or more are left out of the random
            // pick. The partner is still searched in the full list.
            var refreshMatchId = 100;
            List<ILinkSlot> cullCandidates = null;

            if (matchItemBlock)
            {
                cullCandidates = candidates.Where(a => a.GetMatchId() < refreshMatchId).ToList();
            }
            else
            {
                cullCandidates = candidates;
            }

            // Fewer than two candidates returns null.
            if (cullCandidates.Count < 2)
            {
                return null;
            }

            var linkCell = MyRandom.List(cullCandidates);
            // First throws InvalidOperationException when no other filled slot shares the picked
            // id.
            var target = candidates.First(a => a.GetMatchId() == linkCell.GetMatchId() && a != linkCell);
            return new ILinkSlot[] { linkCell, target };
        }

        /// <summary>
        /// 2、获得一个解决方法（非空格的情况下）
        /// 输入行列，返回一个解。
        /// 如构建一个棋盘。
        /// 保证有解或无解。
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dest"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Match(ILinkChess src, ILinkChess dest, out Vector2Int[] result)
        {
            // On success the path holds both endpoints with any corner points between them; on
            // failure it is an empty array.
            return LinkSearch.MatchBlockTwo(slotList, src, dest, out result);
        }

        /// <summary>
        /// True only when all eight neighbours lie on the board and are filled; with the flag set,
        /// none of them may share this slot's id. A slot on the board's rim is never surrounded,
        /// because paths may turn one cell outside the board. The column count is read from
        /// slotList[0].
        /// </summary>
        bool IsSlotSurrounded(ILinkSlot slot, bool sameMatchIdAsEmpty = false)
        {
            var row = slot.GridPosition.x;
            var col = slot.GridPosition.y;

            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    var nx = row + x;
                    var ny = col + y;
                    if (x == 0 && y == 0)
                    {
                        continue;
                    }
                    
                    //判定边界滤除。
                    if (nx < 0 || nx >= slotList.Length || ny < 0 || ny >= slotList[0].Length)
                    {
                        // An off-board neighbour counts as open, matching LinkSearch, which routes
                        // through the ring outside the board.
                        return false;
                    }

                    var neighbour = slotList[nx][ny];
                    // A same-id neighbour counts as open because an adjacent equal piece connects
                    // directly.
                    if (neighbour.IsEmpty() || (sameMatchIdAsEmpty && neighbour.GetMatchId() == slot.GetMatchId()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 获得一个可以消除的二头解。
        /// 如果 returnns null
        ///     进行不可解的判定一次。
        /// 1、取 slotlist 中 matchId 相同的。
        /// </summary>
        /// <returns></returns>
        public ILinkSlot[] GetFirstMatchSlotsSolution()
        {
            // Scans every ordered pair of filled slots, O(n²), and returns the first connectable
            // same-id pair in x-major order. It relies on each slot's GridPosition matching its
            // array index.
            var filledSlots = GetSlots();
            for (int i = 0; i < filledSlots.Count; i++)
            {
                var src = filledSlots[i];
                // A slot whose eight neighbours are all filled with other ids has its four
                // straight neighbours blocked, so no path can leave it.
                if (IsSlotSurrounded(src, true))
                {
                    continue;
                }
                for (int j = 0; j < filledSlots.Count; j++)
                {
                    if (filledSlots[j] != filledSlots[i] && filledSlots[j].GetMatchId() == filledSlots[i].GetMatchId() &&
                        LinkSearch.MatchBlockTwo(this.slotList, filledSlots[i].GridPosition, filledSlots[j].GridPosition) != null)
                    {
                        return new ILinkSlot[] { filledSlots[i], filledSlots[j] };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 获得 slot 列表，展平 cellList
        /// </summary>
        /// <param name="getEmpty"></param>
        /// <returns></returns>
        public List<ILinkSlot> GetSlots(bool getEmpty = false)
        {
            var slots = new List<ILinkSlot>();
            Walk((slot, x, y) =>
            {
                if (getEmpty || !slot.IsEmpty())
                {
                    slots.Add(slot);
                }
            });
            return slots;
        }

        public void PutChessAt(int x, int y, Chess blockCell, int matchId)
        {
            // BindCell runs first so the slot is non-empty and holds the piece. SetMatchId then
            // raises no warning and forwards the id to the piece.
            ILinkSlot current = slotList[x][y];
            current.BindCell(blockCell);
            current.SetMatchId(matchId);
        }

        /// <summary>
        /// 刷新连连看的数据。
        /// </summary>
        /// <param name="onlyData">只更新数据，不渲染。</param>
        /// <param name="duration">下动画的时间。</param>
        public void Refresh(bool onlyData = false, float duration = 0)
        {
            var curCount = 0;
            for (int x = 0; x < slotList.Length; x++)
            {
                for (int y = 0; y < slotList[x].Length; y++)
                {
                    var slot = slotList[x][y];
                    // After shuffles or commands reorder slotList, this puts each slot's stored
                    // position back in line with its array index, which path searches read.
                    slot.GridPosition = new Vector2Int(x, y);
                    if (!onlyData)
                    {
                        // The slot moves its bound piece to GetLocalPos(x, y) over duration
                        // seconds.
                        slot.RefreshCell(x, y, duration);
                    }

                    if (slot != null && (!slot.IsEmpty()))
                    {
                        curCount++;
                    }
                }
            }

            curCellCount = curCount;
        }

        /// <summary>
        /// 检查是否有解，如果没有，尝试洗牌。
        /// 反复洗牌PUSH，直到有解或者迭代器用完。
        /// </summary>
        /// <returns></returns>
        public bool CheckSolution()
        {
            // Allows at most 100 reshuffles before giving up.
            var shufflesLeft = 100;

            while (true)
            {
                var solution = GetFirstMatchSlotsSolution();

                if (solution != null && solution.Length >= 2)
                {
                    // Caches the found pair for callers, e.g. for a hint.
                    lastMatchableFirstSlots = solution;
                    return true;
                }

                Debug.Log("无解的情况，需要打乱顺序");

                // The shuffle is passed false, so every position, empty ones included, is permuted
                // and the holes move as well. ShuffleData sets GridPosition itself, so the next
                // search sees the new layout without a Refresh.
                ShuffleData(false);

                shufflesLeft--;

                if (shufflesLeft <= 0)
                {
                    break;
                }
            }

            // After 100 failed shuffles the board is left in its last shuffled state.
            return false;
        }

        /// <summary>
        /// 只会发生在新 board 上。
        /// </summary>
        public void FillMatchId()
        {
            var filledSlots = GetSlots();
            // With an odd count, the last filled slot in x-major order is emptied so every
            // remaining slot can be paired. Example: 5 filled slots leave 4.
            if (filledSlots.Count % 2 == 1)
            {
                var empty = filledSlots[filledSlots.Count - 1];
                filledSlots.Remove(empty);
                empty.SetEmpty();
            }

            //然后再填补 2 个相同的 id 进去
            List<int> pairIdPool = new List<int>();
            // Each pass takes two random slots out of the list and gives both the same id, so
            // every id appears an even number of times.
            while (filledSlots.Count >= 2)
            {
                // Nothing is ever removed from the pool, so it is filled once and ids are drawn
                // with replacement. An id may get several pairs and another none. With an empty
                // pairIdArray, indexing the empty pool throws.
                if (pairIdPool.Count == 0)
                {
                    for (int i = 0; i < pairIdArray.Length; i++)
                    {
                        pairIdPool.Add(pairIdArray[i]);
                    }
                }

                var idPairIndex = UnityEngine.Random.Range(0, pairIdPool.Count);
                var idPair = pairIdPool[idPairIndex];
                var cellAIndex = UnityEngine.Random.Range(0, filledSlots.Count);
                var cellA = filledSlots[cellAIndex];
                filledSlots.RemoveAt(cellAIndex);
                cellA.SetMatchId(idPair);

                var cellBIndex = UnityEngine.Random.Range(0, filledSlots.Count);
                var cellB = filledSlots[cellBIndex];
                filledSlots.RemoveAt(cellBIndex);
                cellB.SetMatchId(idPair);
            }

            // Makes sure the new board has at least one connectable pair, reshuffling if it has
            // none.
            CheckSolution();
        }

        public void SetupBoardCommand(string commandList)
        {
            this.commandList.Clear();
            // "vertical,-1,1;wait,10;restart" becomes ["start", "vertical,-1,1", "wait,10",
            // "restart"].
            var commands = commandList.Split(';');
            // The "start" placeholder at index 0 lets the increment-before-read land on the first
            // real command. "restart" resets to 0 so the list loops.
            this.commandList.Add("start");
            for (int i = 0; i < commands.Length; i++)
            {
                this.commandList.Add(commands[i]);
            }

            // Resets the runner so the next CheckMoveCommand call reads the first real command.
            currentCommand = "";
            currentCommandIndex = 0;
            commandWaitCount = 0;
        }

        /// <summary>
        ///     选择 board command:
        /// "start",
        /// "vertical,-1,1;wait,10;launch;restart"
        /// "random,-1,1;random,-1,1;wait,10;restart"
        /// "horizontal,-1,1;keep,52;launch;restart"
        /// "horizontal,-1,1;keep,52;vertical,-1,1;restart"
        /// 'vertical,-1,1;wait,10;restart'
        /// ==================================
        /// 命令结构
        ///  klist  onlyOneChance("\/"，vertical)                 indexInt(“-1，0，1”)              moveStep(1，1)    waitFrames           onlyOneChance('\/')
        ///  命令    上下，上下颠倒，左右，左右颠倒，随机选择一个             对于无方位意义的命令，保留值，-1上一条，0不管，1下一条      上下左右移动格间距       每条命令等待的帧数    完成执行所在包含的命令，重新开始执行循环
        /// "start"   start,keep,n                           restart,n     move(n,n)          wait(n)              clear",
        /// "wait,0"  wait,time
        /// "move,2,2" move(x,y) 按照具体数值向左右和上下，进行偏移。
        /// "align,32,12" align(x,y) 可能会进行 move 操作，会导致棋盘四边数据为空。
        /// "rotate,2"
        /// "mirror"
        /// "flip"
        /// "vertical,-1,1" "up,2"
        /// "horizontal,-1,1" "down,2"
        /// "random,-1,1" "left,2"
        ///             "right,2"
        /// "start, keep, restart, wait, move, align,rotate,mirror, flip, up,down,left,right"
        /// </summary>
        /// <returns></returns>
        public bool CheckMoveCommand()
        {
            // Each call spends one count. A plain wait ends the call here. Example: "wait,2"
            // returns false on its own call and the next two, and the fourth call advances.
            if (commandWaitCount > 0)
            {
                commandWaitCount--;

                if (!currentKeepCommand)
                {
                    return false;
                }
            }

            //[1]弹出当前的指令列表，并解析成为具体操作。
            var prevCommand = currentCommand;
            // A keep advances on the call where its count reaches 0. Otherwise the same command is
            // re-run below without advancing.
            if (commandWaitCount <= 0 || !currentKeepCommand)
            {
                currentKeepCommand = false;
                currentCommandIndex++;

                // Once past the end of the list, every call returns false until SetupBoardCommand
                // runs again.
                if (currentCommandIndex >= commandList.Count)
                {
                    return false;
                }

                currentCommand = commandList[currentCommandIndex];
            }

            // "align,32,12" splits into key "align" with params 32 and 12. Missing or non-numeric
            // params parse to 0.
            var actionSet = currentCommand.Split(',');

            var actionKeyString = "";
            var actionParam1String = "";
            var actionParam2String = "";

            if (actionSet.Length >= 1)
            {
                actionKeyString = actionSet[0];
            }

            if (actionSet.Length >= 2)
            {
                actionParam1String = actionSet[1];
            }

            if (actionSet.Length >= 3)
            {
                actionParam2String = actionSet[2];
            }

            var actionParam1Int = 0;
            var actionParam2Int = 0;

            int.TryParse(actionParam1String, out actionParam1Int);
            int.TryParse(actionParam2String, out actionParam2Int);

            // "vertical" turns into the opposite of the last vertical move, starting with up.
            // "horizontal" does the same with left and right, starting with left. A repeated
            // "horizontal,-1,1" therefore swings the board back and forth.
            if (actionKeyString == "vertical")
            {
                if (prevMoveCommand == "up")
                {
                    actionKeyString = "down";
                }
                else
                {
                    actionKeyString = "up";
                }
            }
            else if (actionKeyString == "horizontal")
            {
                if (prevMoveCommand == "left")
                {
                    actionKeyString = "right";
                }
                else
                {
                    actionKeyString = "left";
                }
            }
            else if (actionKeyString == "random")
            {
                actionKeyString = MyRandom.List(new[] { "up", "down", "left", "right" });
            }

            // Records the resolved direction so the next vertical or horizontal command turns
            // around.
            if (actionKeyString == "up" || actionKeyString == "down" || actionKeyString == "left" || actionKeyString == "right")
            {
                prevMoveCommand = actionKeyString;
            }

            switch (actionKeyString)
            {
                case "keep":
                    // Keep re-runs the command before it, e.g. in "left,1;keep,3". Its call runs
                    // left,1 at once through the nested call (count 3→2), the next call runs it
                    // again (→1), and the call after that reaches 0 and moves on. The stored
                    // command string is re-parsed each time, so a kept "vertical" keeps
                    // alternating.
                    var prevIndex = Mathf.Clamp(currentCommandIndex - 1, 0, commandList.Count - 1);
                    currentCommand = commandList[prevIndex];
                    currentKeepCommand = true;
                    commandWaitCount = actionParam1Int;

                    // The immediate run is skipped when the previous command was keep, restart or
                    // wait. Those store bare keywords in currentCommand; other commands store
                    // their full string.
                    if (prevCommand != "keep" && prevCommand != "restart" && prevCommand != "wait")
                    {
                        CheckMoveCommand();
                    }

                    break;
                case "clear":
                    currentCommand = "";
                    break;
                // Jumps back to the "start" slot. Unless it follows keep, restart or wait, the
                // nested call advances and runs the first real command on this same call; either
                // way this call returns false.
                case "restart":
                    currentCommand = actionKeyString;
                    currentCommandIndex = 0;
                    commandWaitCount = 0;

                    if (prevCommand != "keep" && prevCommand != "restart" && prevCommand != "wait")
                    {
                        CheckMoveCommand();
                    }

                    return false;
                case "wait":
                    currentCommand = actionKeyString;
                    commandWaitCount = actionParam1Int;
                    return false;
                case "move":
                    // ArrayTool receives the two params as an (x, y) offset.
                    ArrayTool.MoveOffset(slotList, new Vector2Int(actionParam1Int, actionParam2Int));
                    break;
                case "align":
                    ArrayTool.MoveAlginEdge(slotList, new Vector2Int(actionParam1Int, actionParam2Int),
                        d => d.IsEmpty());
                    break;
                // Rotation runs only on a square board; on other boards the call returns false and
                // leaves the board unchanged.
                case "rotate":
                    if (col == row)
                    {
                        slotList = ArrayTool.Rotate2D(slotList, actionParam1Int);
                    }
                    else
                    {
                        return false;
                    }

                    break;
                case "mirror":
                    ArrayTool.Mirror2D(slotList);
                    break;
                case "flip":
                    ArrayTool.Flip2D(slotList);
                    break;
                // With both params 0, e.g. "up", the content is aligned to the edge in that
                // direction, empties counting as free. Otherwise param1 is the step count: up and
                // right use it as given, while down and left negate it.
                case "up":
                {
                    if (actionParam1Int == 0 && actionParam2Int == 0)
                    {
                        ArrayTool.MoveAlginEdge(slotList, Vector2Int.up, d => d.IsEmpty());
                    }
                    else
                    {
                        ArrayTool.MoveOffset(slotList, new Vector2Int(0, actionParam1Int));
                    }

                    break;
                }
                case "down":
                {
                    if (actionParam1Int == 0 && actionParam2Int == 0)
                    {
                        ArrayTool.MoveAlginEdge(slotList, Vector2Int.down, d => d.IsEmpty());
                    }
                    else
                    {
                        ArrayTool.MoveOffset(slotList, new Vector2Int(0, -actionParam1Int));
                    }

                    break;
                }
                case "left":
                {
                    if (actionParam1Int == 0 && actionParam2Int == 0)
                    {
                        ArrayTool.MoveAlginEdge(slotList, Vector2Int.left, d => d.IsEmpty());
                    }
                    else
                    {
                        ArrayTool.MoveOffset(slotList, new Vector2Int(-actionParam1Int, 0));
                    }

                    break;
                }
                case "right":
                {
                    if (actionParam1Int == 0 && actionParam2Int == 0)
                    {
                        ArrayTool.MoveAlginEdge(slotList, Vector2Int.right, d => d.IsEmpty());
                    }
                    else
                    {
                        ArrayTool.MoveOffset(slotList, new Vector2Int(actionParam1Int, 0));
                    }

                    break;
                }
                // Unknown keys, "start" and an empty command return false and change nothing.
                default:
                    return false;
            }

            // True after keep, clear and each board-changing case that ran.
            return true;
        }

        /// <summary>
        /// 检测整个棋盘是否为空。
        /// </summary>
        /// <returns></returns>
        public bool IsBoardEmpty()
        {
            var hasFilledSlot = false;

            for (int x = 0; x < slotList.Length; x++)
            {
                for (int y = 0; y < slotList[x].Length; y++)
                {
                    if (!slotList[x][y].IsEmpty())
                    {
                        hasFilledSlot = true;
                        break;
                    }
                }
            }

            return !hasFilledSlot;
        }

        public ILinkSlot GetSlotRandom(bool getEmpty = true)
        {
            return MyRandom.List(GetSlots(getEmpty));
        }

        /// <summary>
        /// 全体移动列表。
        /// 位置替换，会影响到显示。
        /// 是否产生插入动作？
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="loop"></param>
        public void MoveAll(Vector2Int offset, bool loop = false)
        {
        }

        /// <summary>
        /// 把内容向某个边界推进。
        /// </summary>
        /// <param name="edgeDirection"></param>
        public void AlginToEdge(Vector2Int edgeDirection)
        {
        }

        /// <summary>
        /// 打乱顺序
        /// </summary>
        /// <param name="keepLayout">不保留 layout 直接全部乱序</param>
        public void ShuffleData(bool keepLayout = true)
        {
            ///0.替换临时变量（外部容器）
            tempVector2IntList.Clear();
            tempSlotsList.Clear();

            ///1.顺序名单收集
            for (int x = 0; x < slotList.Length; x++)
            {
                for (int y = 0; y < slotList[x].Length; y++)
                {
                    var slot = slotList[x][y];

                    // keepLayout true permutes only filled slots among the filled positions, so
                    // holes stay put. False permutes every position.
                    if (!slot.IsEmpty() || !keepLayout)
                    {
                        tempVector2IntList.Add(new Vector2Int(x, y));
                        tempSlotsList.Add(slot);
                    }
                }
            }

            ///2.随机名单收集
            MyRandom.Shuffle(tempVector2IntList);
            // Positions and slots are shuffled separately and then paired by index, so each slot
            // lands on exactly one collected position.
            MyRandom.Shuffle(tempSlotsList);

            ///3.批量随机操作
            for (int i = 0; i < tempVector2IntList.Count; i++)
            {
                var pos = tempVector2IntList[i];
                var slot = tempSlotsList[i];
                slotList[pos.x][pos.y] = slot;
                // Keeps the stored position in line with the new index; the piece visuals still
                // wait for Refresh.
                slot.GridPosition = pos;
            }
        }

        public void Walk(Action<ILinkSlot, int, int> walkCallback, bool getEmpty = false)
        {
            for (int x = 0; x < slotList.Length; x++)
            {
                for (int y = 0; y < slotList[x].Length; y++)
                {
                    // Empty slots are passed to the callback only when getEmpty is true.
                    if (getEmpty || (!slotList[x][y].IsEmpty()))
                    {
                        walkCallback(slotList[x][y], x, y);
                    }
                }
            }
        }

        public Vector2 GetLocalPos(Vector2Int pos)
        {
            return GetLocalPos(pos.x, pos.y);
        }

        /// <summary>
        /// x,y 为 0 开始的行列坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Vector2 GetLocalPos(int x, int y)
        {
            // Returns the centre of the cell. Example: with cellSize 0.5 and _leftMinPosition
            // (0.25, 0), cell (2,1) gives (1, 0.5) + (0.25, 0.25) + (0.25, 0) = (1.5, 0.75).
            Vector2 offset;
            offset.x = 0.5f * cellSize;
            offset.y = 0.5f * cellSize;
            var initPos = new Vector2(x, y) * cellSize + offset;
            initPos += _leftMinPosition;
            return initPos;
        }

        /// <summary>
        /// 设置 Board 的 cellList，根据最大的尺寸比设置拉伸每个 cell
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="boardSize"></param>
        /// <param name="boardOriginPos"></param>
        void SetBoardSize(int row = 0, int col = 0, Vector2 boardSize = new Vector2(), Vector2 boardOriginPos = new Vector2())
        {
            this.row = row;
            this.col = col;

            var newWidth = boardSize.x;
            var newHeight = boardSize.y;

            this.boardSize = new Vector2(newWidth, newHeight);

            // The smaller ratio lets the whole grid fit. Example: boardSize (4,3), row 8, col 4
            // gives ratios 0.5 and 0.75, so cellSize is 0.5. The grid is then 4×2, minLeft 0 and
            // minDown 0.5, which centres it vertically.
            var cellSizeRatioW = newWidth / this.row;
            var cellSizeRatioH = newHeight / this.col;

            cellSize = Mathf.Min(cellSizeRatioW, cellSizeRatioH);

            var minLeft = (this.boardSize.x - (cellSize * this.row)) / 2;
            var minDown = (this.boardSize.y - (cellSize * this.col)) / 2;

            _leftMinPosition = new Vector2(minLeft, minDown);

            // Old slots are emptied before resizing, dropping their pieces; other code may still
            // hold those slot objects.
            Clear();

            // Every entry is left null; Init fills them right after. Calling IsEmpty-based methods
            // between these steps would dereference null.
            Array.Resize(ref slotList, this.row);
            for (int i = 0; i < slotList.Length; i++)
            {
                Array.Resize(ref slotList[i], this.col);
                for (int j = 0; j < slotList[i].Length; j++)
                {
                    slotList[i][j] = null;
                }
            }
        }

        /// <summary>
        /// 清除全部的内容。
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < slotList.Length; i++)
            {
                for (int j = 0; j < slotList[i].Length; j++)
                {
                    var cell = slotList[i][j];
                    if (cell != null)
                    {
                        // Marks the slot empty and drops its piece before removing the slot from
                        // the grid.
                        cell.SetEmpty();
                        slotList[i][j] = null;
                    }
                }
            }
        }
    }
}
