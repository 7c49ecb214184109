/*
 * Tests a board whose tiles are paired by matching ids: building it from text layouts, finding
 * connecting paths with at most two turns, shuffling, running scripted board moves, and the
 * ArrayTool helpers. The Board helper builds a LinkBoard straight from strings, and Dump writes
 * one back in the same form, so expected layouts compare as text. Board moves are set with
 * SetupBoardCommand, then advanced one step per CheckMoveCommand call.
 */
using System.Linq;
using LinkSystem;
using UnityEngine;
using VelbeTec;
using Xunit;

public class LinkSystemTests
{
    public LinkSystemTests()
    {
        TestWorld.Reset();
    }

    // One string per outer index x, one char per inner index y: '.' is a hole, 'a'.. are ids 0..
    static LinkBoard Board(params string[] cols)
    {
        // row counts the strings (the outer index) and col the characters of the first one, so all
        // strings are expected to share that length.
        var board = new LinkBoard { row = cols.Length, col = cols[0].Length };
        board.slotList = cols.Select(c => c.Select(ch =>
        {
            var slot = new LinkSlot(board, ch == '.');
            // Holes also get id 0, and their empty flag is what marks them. Letters map 'a' to 0,
            // 'b' to 1 and so on.
            slot.matchId = ch == '.' ? 0 : ch - 'a';
            return (ILinkSlot)slot;
        }).ToArray()).ToArray();
        board.Refresh(true);
        return board;
    }

    static string Dump(LinkBoard board)
    {
        // Reverses the Board helper's notation: '|' between outer arrays, '.' for empty slots and
        // a letter from each match id.
        return string.Join("|", board.slotList.Select(c =>
            new string(c.Select(s => s.IsEmpty() ? '.' : (char)('a' + s.GetMatchId())).ToArray())));
    }

    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    static Chess NewChess()
    {
        var go = new GameObject("chess");
        go.SetActive(false);
        return go.AddComponent<Chess>();
    }

    [Fact]
    public void Init_ParsesLayoutAndDealsEvenPairs()
    {
        var board = new LinkBoard();
        // "4x3" gives 4 outer arrays of 3 slots, with every '1' a cell. The deal uses at most 3
        // ids, each an even number of times so every tile has a partner.
        board.Init("4x3:111111111111", 3, new Vector2(400, 300));
        Assert.Equal(4, board.slotList.Length);
        Assert.Equal(3, board.slotList[0].Length);
        Assert.Equal(12, board.cellMaxCount);
        var ids = board.GetSlots().GroupBy(s => s.GetMatchId()).ToList();
        Assert.True(ids.Count <= 3);
        Assert.All(ids, g => Assert.Equal(0, g.Count() % 2));

        // An odd count of filled cells loses its last one; '0' cells are holes.
        board.Init("3x3:101010101", 2, new Vector2(300, 300));
        Assert.Equal(5, board.cellMaxCount);
        // GetSlots lists only filled slots, so it counts 4 of the 5 cells.
        Assert.Equal(4, board.GetSlots().Count);
        Assert.False(board.IsBoardEmpty());
        board.GetSlots().ForEach(s => s.SetEmpty());
        Assert.True(board.IsBoardEmpty());
    }

    [Fact]
    public void MatchBlockTwo_FindsStraightOneTurnTwoTurnAndRingPaths()
    {
        // The search returns the turning points between the two ends: an empty list for this
        // straight run through the hole at (0,1), and null when no path exists or an end is off
        // the board.
        Assert.Empty(LinkSearch.MatchBlockTwo(Board("a.a", "bbb").slotList, V(0, 0), V(0, 2)));
        // From (0,0) the path runs along y through (0,1) to the free corner (0,2), then along x to
        // (1,2).
        Assert.Equal(new[] { V(0, 2) }, LinkSearch.MatchBlockTwo(Board("a..", "b.a").slotList, V(0, 0), V(1, 2)));
        Assert.Equal(new[] { V(0, 1), V(2, 1) },
            LinkSearch.MatchBlockTwo(Board("a.b", "b.b", "b.a").slotList, V(0, 0), V(2, 2)));
        // Across the ring just outside the board.
        Assert.Equal(new[] { V(0, 1), V(2, 1) }, LinkSearch.MatchBlockTwo(Board("a", "b", "a").slotList, V(0, 0), V(2, 0)));
        // The a at (1,1) has b on all four sides, so no path can leave it.
        Assert.Null(LinkSearch.MatchBlockTwo(Board("abb", "bab", "bbb").slotList, V(1, 1), V(0, 0)));
        // A point just past the board is refused like one before it.
        Assert.Null(LinkSearch.MatchBlockTwo(Board("a.a", "bbb").slotList, V(2, 0), V(0, 0)));
        // Here y = 3 equals col, one past the last index 2.
        Assert.Null(LinkSearch.MatchBlockTwo(Board("a.a", "bbb").slotList, V(0, 0), V(0, 3)));
    }

    [Fact]
    public void IsMatchItemId_MapsItemIds()
    {
        Assert.Equal(ChessItemType.RedPacket, LinkSearch.IsMatchItemId((int)ChessItemType.RedPacket));
        // 101 maps to Hammer, and a plain tile id such as 1 maps to None.
        Assert.Equal(ChessItemType.Hammer, LinkSearch.IsMatchItemId(101));
        Assert.Equal(ChessItemType.None, LinkSearch.IsMatchItemId(1));
    }

    [Fact]
    public void Match_UsesTheChessGridPositions()
    {
        var board = Board("a.a", "bbb");
        var src = NewChess();
        var dest = NewChess();
        src.GridPosition = V(0, 0);
        dest.GridPosition = V(0, 2);
        // Match reads both ends from each Chess's GridPosition. Its path holds the two ends with
        // any turns between them, so here it is just the ends of a straight run.
        Assert.True(board.Match(src, dest, out var path));
        Assert.Equal(new[] { V(0, 0), V(0, 2) }, path);
        src.GridPosition = V(1, 1);
        dest.GridPosition = V(0, 0);
        Assert.False(Board("abb", "bab", "bbb").Match(src, dest, out path));
        // On failure the out path is an empty list, not null.
        Assert.Empty(path);
    }

    [Fact]
    public void ShuffleData_KeepsTheHoles()
    {
        var board = Board("ab.", ".c.", "d.e");
        // After the shuffle the holes stay in place and the five letters are only rearranged.
        board.ShuffleData(true);
        var dump = Dump(board);
        Assert.Equal("xx.|.x.|x.x", new string(dump.Select(c => char.IsLetter(c) ? 'x' : c).ToArray()));
        Assert.Equal("abcde", new string(dump.Where(char.IsLetter).OrderBy(c => c).ToArray()));
    }

    /// <summary>
    /// up and down pack each string toward its high or low end. left and right pack each index
    /// across strings toward the first or last string. A count of 1 instead shifts by one place
    /// with wrap-around. move,1,1 is right,1 together with up,1. rotate,90 builds row i from index
    /// i of each string read last to first. mirror reverses each string and flip reverses their
    /// order.
    /// </summary>
    [Theory]
    [InlineData("up", ".ab|..c|.de")]
    [InlineData("down", "ab.|c..|de.")]
    [InlineData("left", "abe|dc.|...")]
    [InlineData("right", "...|ab.|dce")]
    [InlineData("up,1", ".ab|..c|ed.")]
    [InlineData("down,1", "b.a|c..|.ed")]
    [InlineData("left,1", ".c.|d.e|ab.")]
    [InlineData("right,1", "d.e|ab.|.c.")]
    [InlineData("move,1,1", "ed.|.ab|..c")]
    [InlineData("align,1,-1", "a..|cb.|de.")]
    [InlineData("rotate,90", "d.a|.cb|e..")]
    [InlineData("mirror", ".ba|.c.|e.d")]
    [InlineData("flip", "d.e|.c.|ab.")]
    public void CheckMoveCommand_MovesTheBoard(string command, string expected)
    {
        var board = Board("ab.", ".c.", "d.e");
        board.SetupBoardCommand(command);
        // One call runs one step, and for each of these single commands it reports true.
        Assert.True(board.CheckMoveCommand());
        Assert.Equal(expected, Dump(board));
    }

    [Fact]
    public void CheckMoveCommand_KeepWaitRestartRandomAndRefusedRotate()
    {
        var board = Board("ab.", ".c.", "d.e");
        var same = Board("ab.", ".c.", "d.e");
        board.SetupBoardCommand("left,1;keep,2;flip");
        same.SetupBoardCommand("left,1;left,1;flip");
        for (int i = 0; i < 3; i++)
        {
            Assert.True(board.CheckMoveCommand());
            same.CheckMoveCommand();
        }
        // After three steps, keep,2 following left,1 leaves the same board as a second left,1.
        Assert.Equal(Dump(same), Dump(board));

        board = Board("ab.", ".c.", "d.e");
        board.SetupBoardCommand("wait,2;flip");
        // wait,2 takes three calls that each return false, and flip runs on the fourth.
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(_ => board.CheckMoveCommand()));

        // restart jumps back and runs the first entry again at once: two flips undo each other.
        board.SetupBoardCommand("flip;restart");
        // A new script starts from whatever layout the board is left in, here the flipped one.
        Assert.True(board.CheckMoveCommand());
        // The first flip restored the original layout, and this restart step flips it again. It
        // returns false even though the board moved.
        Assert.False(board.CheckMoveCommand());
        Assert.Equal("d.e|.c.|ab.", Dump(board));
        // A leading restart has nothing to jump back to and stops.
        board.SetupBoardCommand("restart;flip");
        Assert.False(board.CheckMoveCommand());

        board = Board("ab.", ".c.", "d.e");
        board.SetupBoardCommand("random,1");
        Assert.True(board.CheckMoveCommand());
        // The result is always one of the four one-place wrap shifts, matching up,1, down,1,
        // left,1 and right,1 above.
        Assert.Contains(Dump(board), new[] { ".ab|..c|ed.", "b.a|c..|.ed", ".c.|d.e|ab.", "d.e|ab.|.c." });

        // vertical turns the last move around: up, then down.
        board = Board("ab.", ".c.", "d.e");
        board.SetupBoardCommand("vertical;vertical");
        board.CheckMoveCommand();
        // This is the up row of the theory, and the next step gives the down row.
        Assert.Equal(".ab|..c|.de", Dump(board));
        board.CheckMoveCommand();
        Assert.Equal("ab.|c..|de.", Dump(board));

        board = Board("ab", "cd", "ef");
        board.SetupBoardCommand("rotate,90");
        // On this 3-by-2 board the rotate step is refused: it returns false and the layout is
        // unchanged.
        Assert.False(board.CheckMoveCommand());
        Assert.Equal("ab|cd|ef", Dump(board));
    }

    [Fact]
    public void CheckSolution_ReshufflesABoardWithNoMove()
    {
        // Only the two a's pair, and they sit walled in inside the board.
        var board = Board("bcde", "fang", "hoai", "jklm");
        // No pair can be joined, so the search returns null. CheckSolution still reports true and
        // leaves a pair with equal ids in lastMatchableFirstSlots.
        Assert.Null(board.GetFirstMatchSlotsSolution());
        Assert.True(board.CheckSolution());
        Assert.NotNull(board.lastMatchableFirstSlots);
        Assert.Equal(board.lastMatchableFirstSlots[0].GetMatchId(), board.lastMatchableFirstSlots[1].GetMatchId());
    }

    [Fact]
    public void ArrayTool_MoveAlginEdgePacksInOrder()
    {
        // Items the predicate does not mark as empty are packed in their order: a positive
        // direction packs toward the end, a negative one toward the start, and 0 leaves the array
        // alone.
        var a = new[] { 1, 0, 2, 0, 3 };
        ArrayTool.MoveAlginEdge(a, 1, v => v == 0);
        Assert.Equal(new[] { 0, 0, 1, 2, 3 }, a);
        ArrayTool.MoveAlginEdge(a, -2, v => v == 0);
        Assert.Equal(new[] { 1, 2, 3, 0, 0 }, a);
        ArrayTool.MoveAlginEdge(a, 0, v => v == 0);
        Assert.Equal(new[] { 1, 2, 3, 0, 0 }, a);
        var grid = new[] { new[] { 1, 2, 3 }, new[] { 4, 5, 6 } };
        // A 90-degree turn makes the 2x3 grid 3x2, with row i built from column i read bottom to
        // top: 4,1 then 5,2 then 6,3.
        Assert.Equal(new[] { new[] { 4, 1 }, new[] { 5, 2 }, new[] { 6, 3 } }, ArrayTool.Rotate2D(grid, 90));
        // An angle such as 45 returns the very same array unchanged.
        Assert.Same(grid, ArrayTool.Rotate2D(grid, 45));
        // MoveOffset shifts in place: -1 moves each item one place toward the start, and the first
        // item wraps round to the end.
        ArrayTool.MoveOffset(grid[0], -1);
        Assert.Equal(new[] { 2, 3, 1 }, grid[0]);
    }
}
