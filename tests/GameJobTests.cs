/*
 * Plays the game end to end through its scenes and checks what the player would see, one xUnit
 * test per game job. Each test gets a fresh world from TestWorld.Reset. Console output is captured
 * in a StringWriter so tests can assert on logged sound cues, bridge calls and reshuffle messages,
 * and NoErrors checks that no "[Error]" line appeared. The helpers build on one another: Boot
 * loads the "Game" scene, StartLevel and Editor press a home button after it, and Layout and Win
 * replace the dealt board once a level is running. Tests read state through scene paths and the
 * BoardManager singleton, then act with clicks and taps at tile positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DG.Tweening;
using LinkSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VelbeTec;
using Xunit;

/// <summary>
/// The game jobs G1-G17, played through the Player's scenes: load "Game", click and tap the screen,
/// read what shows. Tile ids are random, so a test reads the board to find what to tap (a tile's
/// world position is its screen point) or lays out a known board with the game's own InitBoardData.
/// </summary>
public class GameJobTests : IDisposable
{
    /// <summary>
    /// Panel paths end in "(Clone)" because panels are instantiated at runtime, so tests assert
    /// Host.Find is null on them to show a panel was never opened.
    /// </summary>
    const string Home = "Canvas/UIGameHome(Clone)/";
    const string Main = "Canvas/UIGameMain(Clone)/";
    /// <summary>
    /// The one top-bar button serves two modes: its sprite is icon_setting at home and icon_pause
    /// during a level, and clicking it opens settings or pause accordingly.
    /// </summary>
    const string Top = "Canvas/UITopState(Clone)/TopBar/ButtonSetting";
    const string Pause = "Canvas/UIGamePause(Clone)/Content/";
    const string Result = "Canvas/UIGameResult(Clone)/Content/";
    const string Edit = "Canvas/EditMain/";
    const string Painter = "Canvas/EditMain/BoardEdit/";

    /// <summary>
    /// Captured at construction so Dispose can put the real console back; log then holds only what
    /// the game wrote during this one test.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance per test, so the reset and the redirect run before every test,
    /// and each log starts empty.
    /// </summary>
    public GameJobTests()
    {
        TestWorld.Reset();
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
    }

    // ---------- helpers ----------

    static void Boot()
    {
        // Registers the scenes before loading; the two frames let the loaded scene start up before
        // the test reads it, and G1 relies on the first play-time tick having happened by then.
        Scenes.Register();
        SceneManager.LoadScene("Game");
        Host.Frame();
        Host.Frame();
    }

    static void StartLevel()
    {
        Boot();
        Click(Home + "ButtonStart");
        // 0.6 s outlasts the 0.5 s tile slide-in, so tiles are at rest when tests tap or measure
        // them.
        Host.Wait(0.6f);
    }

    static void Editor()
    {
        Boot();
        Click(Home + "ButtonEdit");
        Host.Wait(0.1f);
    }

    /// <summary>
    /// The path is the assertion message, so a failed click names the object; G13 calls Host.Click
    /// directly instead because there it expects false.
    /// </summary>
    static void Click(string path) => Assert.True(Host.Click(path), path);

    static T C<T>(string path) => Host.Find(path).GetComponent<T>();

    static string Txt(string path) => C<Text>(path).text;

    static string Field(string path) => C<InputField>(path).text;

    static string Sprite(string path) => C<Image>(path).sprite.name;

    /// <summary>
    /// A missing object counts as off, and so does an object hidden only by an inactive parent,
    /// since activeInHierarchy is checked.
    /// </summary>
    static bool On(string path)
    {
        var go = Host.Find(path);
        return go != null && go.activeInHierarchy;
    }

    static LinkBoard Board => BoardManager.Instance.board;

    /// <summary>
    /// slotList is indexed column first, then row, and y 0 is the bottom row (G3 links (0,0) and
    /// (3,0) along the bottom); the cast assumes the slot's cell is a Chess.
    /// </summary>
    static Chess Cell(int x, int y) => (Chess)Board.slotList[x][y].GetCell();

    static Chess[] Tiles() => BoardManager.Instance.boardRoot.GetComponentsInChildren<Chess>();

    static void Tap(Chess c) => Host.Tap(c.transform.position.x, c.transform.position.y);

    /// <summary>
    /// Lets tests tap a slot returned by the board's solver without looking up its tile first.
    /// </summary>
    static void Tap(ILinkSlot s) => Tap((Chess)s.GetCell());

    /// <summary>
    /// Taps the solver's first matchable pair in order; with no solution pair is null and the test
    /// fails at the first tap.
    /// </summary>
    static void MatchFirst()
    {
        var pair = Board.GetFirstMatchSlotsSolution();
        Tap(pair[0]);
        Tap(pair[1]);
    }

    /// <summary>A known board through the game's own InitBoardData; the tiles slide in for 0.5 s.</summary>
    static void Layout(string board, int pairs)
    {
        // The board string is width x height, a colon, then one character per cell; the empty
        // second argument gives no command line, and the last sets how many distinct ids are dealt
        // (with 1, every tile gets one id, as G3 uses).
        BoardManager.Instance.InitBoardData(board, "", pairs);
        Host.Wait(0.6f);
    }

    /// <summary>Clears the level on a two-tile board; game-complete comes 1.7 s after the last match.</summary>
    static void Win()
    {
        // Two tiles side by side with one id always link, so one match clears the board; 2 s
        // covers the 1.7 s delay before game complete.
        Layout("2x1:11", 1);
        MatchFirst();
        Host.Wait(2f);
    }

    /// <summary>
    /// Each active "Line" child of the PathDrawer is one segment of the drawn link, so a path with
    /// two turns shows three; hidden leftovers are skipped.
    /// </summary>
    static Transform[] Lines() => BoardManager.Instance.GetComponentInChildren<PathDrawer>().transform
        .Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Line")).ToArray();

    /// <summary>
    /// Checks the tile's local position is within 0.01 of where the board puts its grid position,
    /// which means any slide or move has finished.
    /// </summary>
    static void Placed(ILinkSlot s)
    {
        var at = ((Chess)s.GetCell()).transform.localPosition;
        Assert.True(((Vector3)Board.GetLocalPos(s.GridPosition) - at).magnitude < 0.01f, s.GridPosition + " at " + at);
    }

    /// <summary>
    /// Snapshot of positions at call time: GridPosition read later is live, so comparing with this
    /// shows which slots moved, as long as slots keep their identity when they move.
    /// </summary>
    static Dictionary<ILinkSlot, Vector2Int> Grid() => Board.GetSlots().ToDictionary(s => s, s => s.GridPosition);

    /// <summary>
    /// Must match the key the game loads its save from; G1 writes JSON under it before Boot so the
    /// loaded save carries known values.
    /// </summary>
    static string SaveKey => "game" + typeof(GameSave.SaveData).FullName;

    /// <summary>
    /// Depends on the game writing errors to the console with an "[Error]" tag; called last in
    /// every test so the whole run is covered.
    /// </summary>
    void NoErrors() => Assert.DoesNotContain("[Error]", log.ToString());

    // ---------- jobs ----------

    [Fact]
    public void G1_BootLoadsSaveShowsHomeAndCountsPlayTime()
    {
        // Seeded before Boot so the save and the play-time counter are read on load.
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(new GameSave.SaveData { level = 3, itemSkin = 2 }));
        PlayerPrefs.SetFloat("total_play_time_seconds", 100);
        Boot();

        Assert.Equal((3, 2), (GameSave.data.level, GameSave.data.itemSkin));
        Assert.True(On(Top));
        Assert.Equal("icon_setting", Sprite(Top));
        Assert.True(On(Home + "ButtonStart"));
        Assert.Null(Host.Find("Canvas/UIGameMain(Clone)"));

        // The clock ticks at once, then once per real second, and saves each tick.
        Assert.Equal(101, GameSave.totalPlayTimeSeconds);
        // The clock runs on real seconds, not Host time, so the test sleeps for real; the frame
        // afterwards lets the game notice the second has passed.
        Thread.Sleep(1100);
        Host.Frame();
        Assert.Equal(102, GameSave.totalPlayTimeSeconds);
        Assert.Equal(102f, PlayerPrefs.GetFloat("total_play_time_seconds", 0));
        NoErrors();
    }

    [Fact]
    public void G2_StartShowsLevelLabelBoardAndMusic()
    {
        StartLevel();

        Assert.False(On("Canvas/UIGameHome(Clone)"));
        // The label shows the saved level plus one: a fresh save has level 0, and after one win
        // (level 1) G9 expects the level-2 label.
        Assert.Equal("关卡1", Txt(Main + "LevelText"));
        Assert.Equal("icon_pause", Sprite(Top));
        // Level 1 picks the full 6x6 layout: 36 tiles dealt in pairs, each showing its id's sprite.
        Assert.Equal((6, 6, 36), (Board.row, Board.col, Board.cellMaxCount));
        var tiles = Tiles();
        Assert.Equal(36, tiles.Length);
        // Every id appears an even number of times, so every tile has a partner.
        Assert.All(tiles.GroupBy(t => t.matchId), g => Assert.Equal(0, g.Count() % 2));
        Assert.All(tiles, t => Assert.Equal(t.matchId + "(Clone)", t.iconImage.sprite.name));
        Board.GetSlots().ForEach(Placed);
        // The grid is centred on the board, whose middle is the screen point (540, 950).
        var middle = tiles.Aggregate(Vector3.zero, (sum, t) => sum + t.transform.position) * (1f / tiles.Length);
        Assert.True((middle - new Vector3(540, 950, 0)).magnitude < 0.01f, middle.ToString());
        var bgm = AudioManager.Instance.curAudioBGM;
        Assert.True(bgm.isPlaying);
        Assert.Equal("bgm1", bgm.clip.name);
        // Each level start adds one; next level (G9) and replay (G10) both bring it to 2.
        Assert.Equal(1, GameSave.data.playCount);
        NoErrors();
    }

    [Fact]
    public void G3_SelectMoveSelectionShakeAndMatch()
    {
        StartLevel();
        // One id everywhere, then (0,0) and (3,0) get another: they link along the bottom with two turns.
        Layout("4x4:1111111111111111", 1);
        // Adding one modulo MatchIdMax gives an id that differs from the shared one yet stays in
        // range; if the shared id is MatchIdMax − 1, it wraps to 0.
        int other = (Cell(0, 0).matchId + 1) % LinkBoard.MatchIdMax;
        Board.slotList[0][0].SetMatchId(other);
        Board.slotList[3][0].SetMatchId(other);
        // a and b are the bottom corners; inner1 (1,1) and inner2 (2,2) are walled in by other
        // tiles, so no path can reach them.
        Chess a = Cell(0, 0), b = Cell(3, 0), inner1 = Cell(1, 1), inner2 = Cell(2, 2);

        Tap(inner1);
        Assert.True(inner1.selectLight.gameObject.activeSelf);
        // Selecting a second tile with a different id moves the highlight instead of trying a
        // link.
        Tap(a);
        Assert.False(inner1.selectLight.gameObject.activeSelf);
        Assert.True(a.selectLight.gameObject.activeSelf);

        // Equal ids, both enclosed: no path, the board shakes and the selection clears.
        Tap(inner1);
        // Read just before the failing tap because the shake moves the BoardManager transform: it
        // is off its place at 0.1 s and back by 0.6 s.
        var home = BoardManager.Instance.transform.localPosition;
        Tap(inner2);
        Assert.Contains("play link_fail", log.ToString());
        Host.Wait(0.1f);
        Assert.NotEqual(home, BoardManager.Instance.transform.localPosition);
        Host.Wait(0.5f);
        Assert.Equal(home, BoardManager.Instance.transform.localPosition);
        Assert.False(inner2.selectLight.gameObject.activeSelf);
        // A failed link removes nothing: all 16 slots remain.
        Assert.Equal(16, Board.GetSlots().Count);

        Tap(a);
        Tap(b);
        Assert.Contains("play link_success", log.ToString());
        // Out below (0,0), along the bottom and back up into (3,0): three segments.
        Assert.Equal(3, Lines().Length);
        Assert.Equal(4, Host.Find(Main + "StarPool").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // Slots leave the board at once while the tiles fade; the tiles go inactive and the lines
        // clear within 0.6 s.
        Assert.Equal(14, Board.GetSlots().Count);
        Host.Wait(0.6f);
        Assert.False(a.gameObject.activeSelf);
        Assert.False(b.gameObject.activeSelf);
        Assert.Empty(Lines());
        Host.Wait(1.5f);
        // Two of 16 tiles cleared is 0.125; the check accepts any fill from 0.05 up to that after
        // the fill has had 1.5 s.
        Assert.InRange(C<Image>(Main + "ProgressFill").fillAmount, 0.05f, 0.125f);
        NoErrors();
    }

    [Fact]
    public void G4_LevelCommandLineMovesTheBoardAfterAMatch()
    {
        Boot();
        // Level 10 is the 4x4 full board with "up,1;up,2;up,3;up,4;restart".
        GameSave.data.level = 9;
        Click(Home + "ButtonStart");
        Host.Wait(0.6f);
        // Reads the private commandList by name, so renaming that field breaks this test; the list
        // begins with "start" ahead of the level's own commands.
        var commands = (List<string>)typeof(LinkBoard).GetField("commandList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Board);
        Assert.Equal(new[] { "start", "up,1", "up,2", "up,3", "up,4", "restart" }, commands);

        var pair = Board.GetFirstMatchSlotsSolution();
        var before = Grid();
        Tap(pair[0]);
        Tap(pair[1]);
        // The mask is up while the post-match command runs and blocks taps; it is down again by
        // 1.1 s.
        Assert.True(BoardManager.Instance.blockedMask.activeSelf);
        Host.Wait(1.1f);
        Assert.False(BoardManager.Instance.blockedMask.activeSelf);
        // "up,1": every column shifts one cell up, wrapping around.
        var rest = before.Keys.Except(pair).ToList();
        Assert.Equal(14, rest.Count);
        // Example: a slot at (2,3) goes to (2,0) since (3 + 1) % 4 = 0, while its column stays the
        // same.
        Assert.All(rest, s => Assert.Equal(new Vector2Int(before[s].x, (before[s].y + 1) % 4), s.GridPosition));
        rest.ForEach(Placed);
        NoErrors();
    }

    [Fact]
    public void G5_NoMoveLeftReshufflesTheBoard()
    {
        StartLevel();
        Layout("2x3:111111", 3);
        // Crossed pairs on the two lower rows never link; only the top pair does.
        int[,] ids = { { 0, 1, 2 }, { 1, 0, 2 } };
        for (int x = 0; x < 2; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                Board.slotList[x][y].SetMatchId(ids[x, y]);
            }
        }
        var before = Grid();
        // Removing the top pair leaves four tiles with no link, which should trigger the reshuffle
        // logged below.
        Tap(Cell(0, 2));
        Tap(Cell(1, 2));
        Host.Wait(1.2f);

        Assert.Contains("无解的情况", log.ToString());
        var rest = Board.GetSlots();
        Assert.Equal(4, rest.Count);
        Assert.NotNull(Board.GetFirstMatchSlotsSolution());
        // At least one remaining slot has a new grid position, and the solver finds a pair again.
        Assert.Contains(rest, s => !s.GridPosition.Equals(before[s]));
        rest.ForEach(Placed);
        NoErrors();
    }

    [Fact]
    public void G6_IdleHintAfterFiveSecondsClearedByTheNextMatch()
    {
        StartLevel();
        // With 0.6 s from StartLevel, 4.6 s of idling shows no hint yet; after the next 0.6 s (5.2
        // s in all) the hint line is drawn.
        Host.Wait(4f);
        Assert.Empty(Lines());
        Host.Wait(0.6f);

        var hint = BoardManager.Instance.lastTipsMatchableSlots.Select(s => (Chess)s.GetCell()).ToArray();
        Assert.NotEmpty(Lines());
        // DOTween tracks tweens by target, so the hinted tiles' GameObjects must be the tween
        // targets.
        Assert.All(hint, c => Assert.True(DOTween.IsTweening(c.gameObject)));
        Host.Wait(0.3f);
        Assert.All(hint, c => Assert.True(c.root.localScale.x < 1));

        Tap(hint[0]);
        Tap(hint[1]);
        // Matching the hinted pair kills their tweens and restores full scale straight away,
        // without waiting.
        Assert.All(hint, c => Assert.False(DOTween.IsTweening(c.gameObject)));
        Assert.All(hint, c => Assert.Equal(Vector3.one, c.root.localScale));
        Host.Wait(0.7f);
        Assert.Empty(Lines());
        NoErrors();
    }

    [Fact]
    public void G7_ItemButtonsShowTheirOwnCountersAndFreeBadge()
    {
        Boot();
        // Set after Boot and before the start press, so the level opens with one shuffle while
        // skin keeps its count of 9.
        GameSave.data.itemShuffle = 1;
        Click(Home + "ButtonStart");
        Host.Wait(0.6f);
        const string shuffle = Main + "Items/shuffle", skin = Main + "Items/skin";
        Assert.Equal(("1", "9"), (Txt(shuffle + "/Count"), Txt(skin + "/Count")));
        Assert.False(On(shuffle + "/bg/free"));

        var before = Grid();
        Click(shuffle);
        Assert.Equal(0, GameSave.data.itemShuffle);
        Assert.Equal(("0", "9"), (Txt(shuffle + "/Count"), Txt(skin + "/Count")));
        // The free badge appears once a counter reaches 0, and only on that item.
        Assert.True(On(shuffle + "/bg/free"));
        Assert.False(On(skin + "/bg/free"));
        Assert.Contains(before.Keys, s => !s.GridPosition.Equals(before[s]));

        // None left: the press changes nothing.
        before = Grid();
        Click(shuffle);
        // With no shuffles left, every slot keeps its position.
        Assert.All(before.Keys, s => Assert.Equal(before[s], s.GridPosition));

        var atlas = BoardManager.Instance.curSpriteAtlas;
        Click(skin);
        Assert.Equal(8, GameSave.data.itemSkin);
        Assert.Equal(("0", "8"), (Txt(shuffle + "/Count"), Txt(skin + "/Count")));
        // A skin use swaps in another sprite atlas object.
        Assert.NotSame(atlas, BoardManager.Instance.curSpriteAtlas);
        NoErrors();
    }

    [Fact]
    public void G8_RedPacketAndHammerFramesHammerPairRemovesAnotherPair()
    {
        StartLevel();
        // A single row: every pair links over the top edge.
        Layout("6x1:111111", 3);
        // The debug button turns one pair into red packets: they show the item icon in place of
        // the id icon.
        Click("Canvas/Debug/ButtonRedPacket");
        var red = Tiles().Where(t => t.matchId == (int)ChessItemType.RedPacket).ToArray();
        Assert.Equal(2, red.Length);
        Assert.All(red, t => Assert.Equal("redpacket", t.iconItem.GetComponent<Image>().sprite.name));
        Assert.All(red, t => Assert.False(t.iconImage.gameObject.activeSelf));

        Click("Canvas/Debug/ButtonHammer");
        var hammers = Tiles().Where(t => t.matchId == (int)ChessItemType.Hammer).ToArray();
        Assert.Equal(2, hammers.Length);
        Assert.All(hammers, t => Assert.True(t.iconItem.gameObject.activeSelf));
        Assert.All(hammers, t => Assert.Equal("hammer", t.iconItem.GetComponent<Image>().sprite.name));

        // Matching the hammer pair takes away another pair as well: of six tiles, two are left.
        Tap(hammers[0]);
        Tap(hammers[1]);
        Host.Wait(1.2f);
        Assert.Equal(2, Board.GetSlots().Count);
        Assert.Equal(2, Tiles().Length);
        NoErrors();
    }

    [Fact]
    public void G9_WinShowsResultSavesLevelThenNextOrHome()
    {
        StartLevel();
        Win();
        Assert.True(On(Result + "ButtonNext"));
        // The win raises the level both in memory and in the stored JSON before any result button
        // is pressed.
        Assert.Equal(1, GameSave.data.level);
        Assert.Equal(1, JsonUtility.FromJson<GameSave.SaveData>(PlayerPrefs.GetString(SaveKey)).level);
        Assert.Equal("icon_setting", Sprite(Top));

        Click(Result + "ButtonNext");
        Host.Wait(0.6f);
        Assert.False(On("Canvas/UIGameResult(Clone)"));
        Assert.Equal("关卡2", Txt(Main + "LevelText"));
        Assert.Equal("icon_pause", Sprite(Top));
        Assert.Equal(Board.cellMaxCount, Tiles().Length);
        Assert.Equal(2, GameSave.data.playCount);

        Win();
        Click(Result + "ButtonHome");
        Host.Wait(1f);
        Assert.True(On(Home + "ButtonStart"));
        Assert.False(On("Canvas/UIGameMain(Clone)"));
        // The second win is saved as level 2 before leaving for home.
        Assert.Equal(2, JsonUtility.FromJson<GameSave.SaveData>(PlayerPrefs.GetString(SaveKey)).level);
        NoErrors();
    }

    [Fact]
    public void G10_PauseTogglesAreSavedCloseReplayHome()
    {
        StartLevel();
        Click(Top);
        Host.Wait(0.6f);
        Assert.True(On(Pause + "ButtonReplay"));
        Assert.Null(Host.Find("Canvas/UIGameSettings(Clone)"));

        Click(Pause + "ButtonMusic");
        Click(Pause + "ButtonSound");
        // Defaults of 1 are passed, so reading 0 proves both toggles were written off.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("_can_play_music", 1), PlayerPrefs.GetInt("_can_play_sound", 1)));
        Assert.True(AudioManager.Instance.curAudioBGM.mute);
        // Off shows grey and on shows green, checked on the music button.
        Assert.Equal(SceneKit.Grey, C<Image>(Pause + "ButtonMusic").color);
        Click(Pause + "ButtonMusic");
        Assert.Equal(1, PlayerPrefs.GetInt("_can_play_music", 0));
        Assert.False(AudioManager.Instance.curAudioBGM.mute);
        Assert.Equal(SceneKit.Green, C<Image>(Pause + "ButtonMusic").color);

        Click(Pause + "ButtonClose");
        Host.Wait(0.6f);
        Assert.False(On("Canvas/UIGamePause(Clone)"));
        Assert.True(On(Main + "LevelText"));

        var oldTile = Tiles()[0];
        Click(Top);
        Host.Wait(0.6f);
        Click(Pause + "ButtonReplay");
        Host.Wait(0.6f);
        // Unity's overloaded == treats a destroyed object as null, which Assert.Null would not
        // see, so this proves replay destroyed the old tiles.
        Assert.True(oldTile == null);
        Assert.Equal(36, Tiles().Length);
        // A replay counts as a new play.
        Assert.Equal(2, GameSave.data.playCount);

        Click(Top);
        Host.Wait(0.6f);
        Click(Pause + "ButtonHome");
        Host.Wait(1f);
        Assert.True(On(Home + "ButtonStart"));
        Assert.False(On("Canvas/UIGameMain(Clone)"));
        Assert.Equal("icon_setting", Sprite(Top));
        // Going home empties the board root and stops the music.
        Assert.Equal(0, BoardManager.Instance.boardRoot.childCount);
        Assert.False(AudioManager.Instance.curAudioBGM.isPlaying);
        NoErrors();
    }

    [Fact]
    public void G11_SettingsAtHomeTogglesVersionAndHostBridge()
    {
        Boot();
        Click(Top);
        Host.Wait(0.6f);
        const string S = "Canvas/UIGameSettings(Clone)/Content/";
        Assert.True(On(S + "ButtonClose"));
        Assert.Null(Host.Find("Canvas/UIGamePause(Clone)"));
        // No Android host here: the bridge is called and gives no version name.
        Assert.Contains("getVersionName()", log.ToString());
        // The version label keeps its prefix with nothing after it.
        Assert.Equal("版本号：", Txt(S + "Version"));

        Click(S + "ButtonMusic");
        Click(S + "ButtonSound");
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("_can_play_music", 1), PlayerPrefs.GetInt("_can_play_sound", 1)));
        Assert.Equal(SceneKit.Grey, C<Image>(S + "ButtonSound").color);
        Click(S + "ButtonPrivacy");
        Assert.Contains("showPrivacyPolicy()", log.ToString());
        Click(S + "ButtonTerms");
        Assert.Contains("showTermsOfService()", log.ToString());

        Click(S + "ButtonClose");
        Host.Wait(0.6f);
        Assert.False(On("Canvas/UIGameSettings(Clone)"));
        NoErrors();
    }

    [Fact]
    public void G12_TasksShowChainProgressAndButtonStates()
    {
        PlayerPrefs.SetFloat("total_play_time_seconds", 359); // the boot tick makes 6 minutes
        // Task ids whose rewards are already claimed, stored as a JSON array of strings.
        PlayerPrefs.SetString("has_got_reward_task_ids", "[\"201\",\"202\",\"401\"]");
        // A sign-in right now, so one sign-in counts for today.
        PlayerPrefs.SetString("lastSignedTimestamp", TimeUtils.GetCurrentTimestamp().ToString());
        Boot();
        GameSave.data.level = 5;
        Click(Home + "ButtonTasks");
        Host.Wait(0.6f);

        // Reads one value from each of Task1 to Task5, in order.
        string[] Read(Func<string, string> read) =>
            Enumerable.Range(1, 5).Select(i => read($"Canvas/UIGameTasks(Clone)/Content/Task{i}/")).ToArray();
        Assert.Equal(new[] { "累计在线5分钟", "累计通关20关", "累计开红包0个", "成功签到1次", "申请提现0次" }, Read(t => Txt(t + "TaskText")));
        Assert.Equal(new[] { "6/5", "5/20", "0/1", "1/1", "0/1" }, Read(t => Txt(t + "ProgressBar/Text")));
        Assert.Equal(new[] { "领奖励", "去完成", "去完成", "已领取", "去完成" }, Read(t => Txt(t + "Button/Text")));
        Assert.Equal(new[] { "btn_reward", "btn_go", "btn_go", "btn_done", "btn_go" }, Read(t => Sprite(t + "Button")));
        Assert.Equal(new[] { "True", "True", "True", "False", "True" }, Read(t => C<Button>(t + "Button").interactable.ToString()));
        // The widths fit −5 + 500 × progress, capped at full: 5/20 gives 120, 6/5 and 1/1 give
        // 495, and 0 gives −5.
        Assert.Equal(new[] { "495", "120", "-5", "495", "-5" }, Read(t => C<RectTransform>(t + "ProgressBar/Foreground").sizeDelta.x.ToString()));
        // A sign-in task with a target of 2 is not done by today's one sign-in.
        var tasks = C<UIGameTasks>("Canvas/UIGameTasks(Clone)");
        // Edits the private sign-in task by reflection; param takes a double, so passing 2.0
        // matters, and RefreshSignInTaskUI redraws only that task (index 3, Task4).
        var signIn = typeof(UIGameTasks).GetField("signInTasksLink", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tasks);
        signIn.GetType().GetField("param").SetValue(signIn, 2.0);
        signIn.GetType().GetField("hasGotReward").SetValue(signIn, false);
        tasks.RefreshSignInTaskUI();
        Assert.Equal(("1/2", "去完成"), (Read(t => Txt(t + "ProgressBar/Text"))[3], Read(t => Txt(t + "Button/Text"))[3]));

        Click("Canvas/UIGameTasks(Clone)/Content/ButtonClose");
        Host.Wait(0.6f);
        Assert.False(On("Canvas/UIGameTasks(Clone)"));
        Assert.True(On(Home + "ButtonStart"));
        NoErrors();
    }

    [Fact]
    public void G13_DailyCheckInShowsDaysAndSignsToday()
    {
        // Two days signed, the last exactly 86400000 ms (24 h) ago, so timestamps are in
        // milliseconds and today is still unsigned.
        PlayerPrefs.SetInt("hasSignedDayCount", 2);
        PlayerPrefs.SetString("lastSignedTimestamp", (TimeUtils.GetCurrentTimestamp() - 86400000L).ToString());
        Boot();
        Click(Home + "ButtonDaily");
        Host.Wait(0.6f);
        const string D = "Canvas/UIGameDailySigned(Clone)/Content/";
        bool[] Marks() => Enumerable.Range(1, 7).Select(i => On(D + "Day" + i + "/ImageGreenMark")).ToArray();

        Assert.Equal("累计签到2天", Txt(D + "SignedDays"));
        Assert.Equal(new[] { true, true, false, false, false, false, false }, Marks());
        Assert.Equal(("点击签到", "btn_signin"), (Txt(D + "ButtonSignin/ButtonText"), Sprite(D + "ButtonSignin")));
        // The sine animation runs only while signing is possible; it stops once signed.
        Assert.True(C<BhvSine>(D + "ButtonSignin").enabled);

        Click(D + "ButtonSignin");
        Assert.Equal("累计签到3天", Txt(D + "SignedDays"));
        Assert.Equal(new[] { true, true, true, false, false, false, false }, Marks());
        Assert.Equal(("已签到", "btn_signed"), (Txt(D + "ButtonSignin/ButtonText"), Sprite(D + "ButtonSignin")));
        Assert.False(C<BhvSine>(D + "ButtonSignin").enabled);
        Assert.Equal(3, PlayerPrefs.GetInt("hasSignedDayCount", 0));
        // The signed button no longer takes a click, so Host.Click returns false.
        Assert.False(Host.Click(D + "ButtonSignin"));

        Click(D + "ButtonClose");
        Host.Wait(0.6f);
        Assert.False(On("Canvas/UIGameDailySigned(Clone)"));
        NoErrors();
    }

    static void Paint(BoardDrawer drawer, int x, int y, int button)
    {
        // Cells are keyed "x" + "x" + "y", e.g. "1x1"; one press and release at the cell's
        // position makes a single stroke with the given mouse button.
        var p = drawer.cacheChildrenCell[x + "x" + y].position;
        Host.Hold(p.x, p.y, button);
        Host.Release();
    }

    [Fact]
    public void G14_EditorFieldsPainterAndClipboard()
    {
        Editor();
        // Editor defaults: a full 4x4 board, no command, 4 pairs.
        Assert.Equal(("4x4:1111111111111111", "", "4"), (Field(Edit + "BoardField"), Field(Edit + "CommandField"), Field(Edit + "PairsField")));
        Assert.True(On(Edit + "ButtonPlay"));
        Click(Edit + "ButtonCommand");
        Assert.True(On(Edit + "CommandPanel"));
        Click(Edit + "ButtonCommand");
        Assert.False(On(Edit + "CommandPanel"));

        Click(Edit + "ButtonBoard");
        Host.Frame();
        var drawer = C<BoardDrawer>(Edit + "BoardEdit");
        string Info() => Txt(Painter + "Info");
        Assert.Equal("当前一共有16个方块", Info());
        Click(Painter + "ToolErase");
        Click(Painter + "ShapeCross");
        // Erase with the cross at (1,1) clears the cell and its four neighbours: 16 − 5 = 11.
        Paint(drawer, 1, 1, 0);
        Assert.Equal("当前一共有11个方块", Info());
        Click(Painter + "ShapeDot");
        Paint(drawer, 1, 1, 1); // the right button paints the other value
        Click(Painter + "ShapeSquare");
        // The right-button dot puts (1,1) back (12), then the square erases four cells: 12 − 4 =
        // 8.
        Paint(drawer, 3, 3, 0); // the cell and those to its left and below
        Assert.Equal("当前一共有8个方块", Info());
        Click(Painter + "ButtonSave");
        Assert.Equal("4x4:1011010110001100", Field(Edit + "BoardField"));
        Assert.Equal("4x4:1011010110001100", PlayerPrefs.GetString("edit-board", ""));
        Click(Painter + "ButtonCopy");

        // Resizing keeps the overlapping cells: 5x2 holds 5 blocks, which can't be saved.
        Click(Painter + "width_add");
        // Width 4 + 1 = 5 and height typed as 2; the overlap with the old board holds 5 blocks, an
        // odd count, which saving refuses and which hides the play button.
        Host.Type(Painter + "height", "2");
        Assert.Equal(("5", "2"), (Field(Painter + "width"), Field(Painter + "height")));
        Assert.Equal("当前一共有5个方块", Info());
        Click(Painter + "ButtonSave");
        Host.Frame();
        Assert.Equal("保存数据时，方块数量必须为偶数个", Info());
        Assert.False(On(Edit + "ButtonPlay"));

        // Paste brings back the 4x4 copied before the resize, with its 8 blocks.
        Click(Painter + "ButtonPaste");
        Assert.Equal(("4", "当前一共有8个方块"), (Field(Painter + "width"), Info()));
        Click(Painter + "ToolFill");
        Click(Painter + "ShapeAll");
        Paint(drawer, 0, 0, 0);
        Assert.Equal("当前一共有16个方块", Info());
        Click(Painter + "ButtonClose");
        Assert.False(On(Painter + "Info"));

        Host.Type(Edit + "PairsField", "3");
        Host.Type(Edit + "CommandField", "left;up");
        Host.Type(Edit + "BoardField", "2x2:1111");
        Host.Frame();
        Assert.True(On(Edit + "ButtonPlay"));
        Click(Edit + "ButtonCopyAll");
        // The clipboard order is pairs, command, board, joined with tabs, while the fields below
        // are read in board, command, pairs order.
        Assert.Equal("3\tleft;up\t2x2:1111", GUIUtility.systemCopyBuffer);
        GUIUtility.systemCopyBuffer = "2\tup\t4x2:11111111";
        Click(Edit + "ButtonPasteAll");
        Assert.Equal(("4x2:11111111", "up", "2"), (Field(Edit + "BoardField"), Field(Edit + "CommandField"), Field(Edit + "PairsField")));
        // Paste-all also stores the pairs value in PlayerPrefs.
        Assert.Equal(2, PlayerPrefs.GetInt("edit-pairs", 0));
        NoErrors();
    }

    [Fact]
    public void G15_TryPlayReturnsToTheEditorWhenWonOrOnHome()
    {
        Editor();
        // The empty piece between the tabs gives an empty command.
        GUIUtility.systemCopyBuffer = "1\t\t2x2:1111";
        Click(Edit + "ButtonPasteAll");
        Click(Edit + "ButtonPlay");
        Host.Wait(0.6f);
        Assert.Null(Host.Find("Canvas/EditMain"));
        Assert.Null(Host.Find("Canvas/UIGameHome(Clone)"));
        Assert.Equal((2, 2), (Board.row, Board.col));
        // With one id, any two tiles with a path can match.
        Assert.Single(Tiles().Select(t => t.matchId).Distinct());

        MatchFirst();
        Host.Wait(1.2f);
        MatchFirst();
        // 2.2 s passes the 1.7 s game-complete delay; a try-play win returns to the editor with
        // its fields intact instead of showing results.
        Host.Wait(2.2f);
        Assert.Equal("2x2:1111", Field(Edit + "BoardField"));
        Assert.Null(Host.Find("Canvas/UIGameResult(Clone)"));
        // A try-play win does not advance the saved level.
        Assert.Equal(0, GameSave.data.level);

        Click(Edit + "ButtonPlay");
        Host.Wait(0.6f);
        Assert.Equal(4, Tiles().Length);
        Click(Top);
        Host.Wait(0.6f);
        Click(Pause + "ButtonHome");
        Host.Wait(1f);
        Assert.True(On(Edit + "ButtonPlay"));
        // Leaving through home also clears the try-play flag.
        Assert.False(UIEditMain.TryPlayFlag);
        NoErrors();
    }

    [Fact]
    public void G16_ProgressIsKeptAcrossRuns()
    {
        StartLevel();
        // One shuffle and one skin use bring both counters from 9 to 8.
        Click(Main + "Items/shuffle");
        Click(Main + "Items/skin");
        Click(Top);
        Host.Wait(0.6f);
        Click(Pause + "ButtonMusic");
        Click(Pause + "ButtonSound");
        Click(Pause + "ButtonClose");
        Host.Wait(0.6f);
        Win(); // the result saves the level, items and play count
        Click(Result + "ButtonHome");
        Host.Wait(1f);
        Click(Home + "ButtonEdit");
        Host.Wait(0.1f);
        GUIUtility.systemCopyBuffer = "2\tup\t2x2:1111";
        Click(Edit + "ButtonPasteAll");
        // Read before the new run so the next boot tick can be checked as exactly one more.
        long played = GameSave.totalPlayTimeSeconds;

        // A new run on the same PlayerPrefs file.
        var file = PlayerPrefs.FilePath;
        // Reset gives a new world, and setting FilePath back makes it read the same PlayerPrefs
        // file.
        TestWorld.Reset();
        PlayerPrefs.FilePath = file;
        Boot();
        // Level 1 from the win, 8 of each item, play count 1: all restored from the file.
        Assert.Equal((1, 8, 8, 1), (GameSave.data.level, GameSave.data.itemShuffle, GameSave.data.itemSkin, GameSave.data.playCount));
        Assert.Equal(played + 1, GameSave.totalPlayTimeSeconds);
        Assert.False(AudioManager.Instance.canPlayMusic);
        Assert.False(AudioManager.Instance.canPlaySound);

        Click(Home + "ButtonStart");
        Host.Wait(0.6f);
        Assert.Equal("关卡2", Txt(Main + "LevelText"));
        Assert.Equal(("8", "8"), (Txt(Main + "Items/shuffle/Count"), Txt(Main + "Items/skin/Count")));
        Assert.True(AudioManager.Instance.curAudioBGM.mute);

        Click(Top);
        Host.Wait(0.6f);
        Click(Pause + "ButtonHome");
        Host.Wait(1f);
        Click(Home + "ButtonEdit");
        Host.Wait(0.1f);
        // The editor fields are restored from PlayerPrefs after the reload as well.
        Assert.Equal(("2x2:1111", "up", "2"), (Field(Edit + "BoardField"), Field(Edit + "CommandField"), Field(Edit + "PairsField")));
        NoErrors();
    }

    [Fact]
    public void G17_ResetReloadsTheActiveScene()
    {
        StartLevel();
        var manager = GameManager.Instance;
        var save = GameSave.data;
        // The reload is delayed: at 0.4 s the old manager is still the instance, and by 0.7 s it
        // is destroyed (Unity null) and replaced.
        Click("Canvas/Debug/ButtonReset");
        Host.Wait(0.4f);
        Assert.Same(manager, GameManager.Instance);
        Host.Wait(0.3f);

        Assert.True(manager == null);
        Assert.NotNull(GameManager.Instance);
        Assert.True(On(Home + "ButtonStart"));
        Assert.Null(Host.Find("Canvas/UIGameMain(Clone)"));
        Assert.Equal("icon_setting", Sprite(Top));
        Assert.Same(save, GameSave.data); // the save is loaded once per run

        // The reloaded scene plays as before.
        Click(Home + "ButtonStart");
        Host.Wait(0.6f);
        Assert.Equal("icon_pause", Sprite(Top));
        Assert.Equal(36, Tiles().Length);
        // The play count keeps rising across the reload, from 1 to 2.
        Assert.Equal(2, GameSave.data.playCount);
        NoErrors();
    }
}
