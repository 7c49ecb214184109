/*
 * Exercises the shared utility library through its public calls: name-keyed event buses, seeded
 * random helpers, math, string and serialization tools, timers, singletons, colour and transform
 * extensions, sprite config lookups and counters and save data kept in PlayerPrefs. Most of these
 * members are static or singletons, so state carries from one call to the next within a test.
 * xUnit builds a new instance of the class for every test method, so the constructor's
 * TestWorld.Reset() runs before each one. The random test puts the seed back at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelbeNex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using VelbeTec;
using Xunit;

public class LibraryCallTests
{
    /// <summary>
    /// The expected starting values below come from this per-test reset, such as a red packet count
    /// of 0 and GameSave's default item skin of 9.
    /// </summary>
    public LibraryCallTests()
    {
        TestWorld.Reset();
    }

    [Fact]
    public void GlobalEvent_DispatchesByNameAndArity()
    {
        int first = 0, second = 0;
        string text = null;
        float sum = 0;
        Action once = null;
        // This listener removes itself while it is being dispatched, so the second zero-argument
        // dispatch no longer reaches it and first stays 1.
        once = () => { first++; GlobalEvent.Removelistener("test-ev", once); };
        Action always = () => second++;
        GlobalEvent.Addlistener("test-ev", once);
        GlobalEvent.Addlistener("test-ev", always);
        // Listeners are kept apart by name and argument count. The "hello" dispatch reaches only
        // this one, so second stays 2, and the later zero-argument dispatches skip it, so text is
        // still "hello".
        GlobalEvent.Addlistener<string>("test-ev", s => text = s);
        GlobalEvent.Addlistener<Vector3, float>("test-ev2", (v, f) => sum = v.x + f);

        GlobalEvent.Dispatcher("test-ev");
        GlobalEvent.Dispatcher("test-ev");
        GlobalEvent.Dispatcher("test-ev", "hello");
        // sum = v.x + f = 1 + 2 = 3.
        GlobalEvent.Dispatcher("test-ev2", new Vector3(1, 0, 0), 2f);
        // Dispatching a name that has no listeners is expected to do nothing and raise no
        // exception.
        GlobalEvent.Dispatcher("nobody-listens");
        GlobalEvent.Removelistener("test-ev", always);
        // With always removed and once already gone, this last dispatch changes no counter.
        GlobalEvent.Dispatcher("test-ev");

        Assert.Equal(1, first);
        Assert.Equal(2, second);
        Assert.Equal("hello", text);
        Assert.Equal(3f, sum);
    }

#pragma warning disable CS0618
    [Fact]
    public void MessageCenter_EmitsToListenersOfItsKind()
    {
        var center = MessageCenter.Instance;
        center.Init();
        int plain = 0, withData = 0;
        UnityAction onPlain = () => plain++;
        center.On("k", onPlain);
        // Plain and data listeners are separate. Emit without data never reaches this one, so
        // withData ends at 5, which is the 4 set below plus 1.
        center.On("k", d => withData += d.CorventToInt(0) + 1);
        center.Emit("k");
        var data = new MessageCenter.EventData();
        data.SetData(4, null, null, null, null);
        center.Emit("k", data);
        center.Off("k", onPlain);
        // onPlain was taken off just before, so plain stays 1.
        center.Emit("k");
        center.Remove("k");
        // withData is still 5 afterwards, so after Remove this emit reaches no listener under "k".
        center.Emit("k", new MessageCenter.EventData());
        Assert.Equal(1, plain);
        Assert.Equal(5, withData);
    }
#pragma warning restore CS0618

    [Fact]
    public void MyRandom_SeedRepeatsAndShuffleKeepsItems()
    {
        MyRandom.SetSeed(42);
        var first = Enumerable.Range(0, 5).Select(_ => MyRandom.Range(0, 100)).ToList();
        MyRandom.SetSeed(42);
        // Reseeding with the same value repeats the same five draws.
        Assert.Equal(first, Enumerable.Range(0, 5).Select(_ => MyRandom.Range(0, 100)));
        var list = Enumerable.Range(0, 20).ToList();
        MyRandom.Shuffle(list);
        // Shuffle permutes the list in place. Sorting gives back 0..19, so no item is lost or
        // duplicated.
        Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
        var pair = new[] { 0, 1 }; // every index can be drawn, so a shuffle may keep the order
        // Across 20 two-item shuffles, the first item must stay put at least once and move at
        // least once.
        Assert.InRange(Enumerable.Range(0, 20).Count(_ => { int first = pair[0]; MyRandom.Shuffle(pair); return pair[0] == first; }), 1, 19);
        // Uniform: each order of three comes one time in six (a swap with any index gives 4 in 27).
        Assert.InRange(Enumerable.Range(0, 30000).Count(_ => { var t = new[] { 0, 1, 2 }; MyRandom.Shuffle(t); return t[0] == 0 && t[1] == 1; }), 4700, 5300);
        // With weights 5, 0, 0 and two picks, the result is expected to be exactly a then c.
        Assert.Equal(new[] { "a", "c" }, MyRandom.ListMultWeight(new[] { "a", "b", "c" }, new[] { 5, 0, 0 }, 2));
        Assert.Contains(MyRandom.List(list), list);
        // The parts of 10 split three ways must add back to 10.
        Assert.Equal(10, MyRandom.SplitInt(10, 3).Sum());
        // The seed is shared static state, so the fixed seed is undone here.
        MyRandom.ResetSeed();
    }

    [Fact]
    public void MathTool_MapsSnapsWrapsAndPercents()
    {
        // Map extrapolates and does not clamp: 15 on 0..10 lands at 150 on 0..100.
        Assert.Equal(150f, MathTool.Map(15f, 0, 10, 0, 100));
        // Steps of 5 offset by 1 give 1, 6, 11, and 7 snaps to 6.
        Assert.Equal(6f, MathTool.SnapTo(7, 5, 1));
        // Wrap folds -1 into 0..5 as 4, so the upper bound 5 is not itself a result.
        Assert.Equal(4, MathTool.Wrap(-1, 0, 5));
        Assert.Equal(0.5f, MathTool.Percent(15, 20, 10));
        Assert.Equal(1f, MathTool.Percent(25, 20, 10));
        Assert.Equal(3f, MathTool.MapScaler(2));
    }

    [Fact]
    public void Math3d_RotatesIntersectsAndProjects()
    {
        // The offset of (2,0,0) from (1,0,0) is (1,0,0). Turned 90 degrees about up, it becomes
        // (0,0,-1), giving (1,0,-1), compared to four decimals.
        var p = Math3d.RotateRound(new Vector3(2, 0, 0), new Vector3(1, 0, 0), Vector3.up, 90);
        Assert.Equal(1f, p.x, 4);
        Assert.Equal(-1f, p.z, 4);
        // The two diagonals of the 2-by-2 square cross. The next pair are parallel horizontal
        // segments and do not.
        Assert.True(Math3d.IsLineLineIntersection(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
        Assert.False(Math3d.IsLineLineIntersection(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));
        // (1,5,0) drops straight onto the segment at x = 1. On the next line, (9,1,0) lies past
        // the end and clamps to (2,0,0).
        Assert.Equal(new Vector3(1, 0, 0), Math3d.ProjectPointOnLineSegment(Vector3.zero, new Vector3(2, 0, 0), new Vector3(1, 5, 0)));
        Assert.Equal(new Vector3(2, 0, 0), Math3d.ProjectPointOnLineSegment(Vector3.zero, new Vector3(2, 0, 0), new Vector3(9, 1, 0)));
    }

    [Fact]
    public void StringExtentions_SplitTwiceDropsEmptyLines()
    {
        // Splitting on '|' yields "a,b", "" and "c". The empty row is dropped, and each remaining
        // row is split on ','.
        var rows = "a,b||c".SplitTwice('|', ',');
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, rows);
        // The rest of the string is lowered as well, not only the first letter raised.
        Assert.Equal("Hello", "hELLO".ToFirstCharUpper());
    }

    [Fact]
    public void SerializeTool_LoadsWhatItSaves()
    {
        var grid = new[] { new[] { 1, 2 }, new[] { 3 } };
        // Rows are joined with '|' and items with ','. Loading takes the item parser as an
        // argument.
        var text = SerializeTool.Save2DToString(grid);
        Assert.Equal("1,2|3", text);
        Assert.Equal(grid, SerializeTool.Load2DFromString(text, int.Parse));
    }

    [Fact]
    public void TimeUtils_ComparesDaysOfTimestamps()
    {
        // Timestamps are milliseconds since the Unix epoch, so converting this one back must land
        // within seconds of now.
        long now = TimeUtils.GetCurrentTimestamp();
        var date = TimeUtils.TimeStampToDateTime(now);
        Assert.True((DateTime.Now - date).Duration() < TimeSpan.FromSeconds(5));
        // midnight is the start of the converted day in epoch milliseconds. Adding 86399999
        // reaches that day's last millisecond, while one millisecond before midnight is the
        // previous day.
        long midnight = (long)(date.Date - new DateTime(1970, 1, 1)).TotalMilliseconds;
        Assert.True(TimeUtils.IsSameDay(midnight, midnight + 86399999));
        Assert.False(TimeUtils.IsSameDay(midnight, midnight - 1));
        // A stamp one minute ahead gives a millisecond offset from now. The 50000 floor allows for
        // time passing between the two calls.
        Assert.InRange(TimeUtils.GetTimestampOffsetNow(now + 60000), 50000, 60000);
    }

    [Fact]
    public void Timer_FinishesOnceAndLoops()
    {
        // The second argument makes the timer loop.
        var timer = new Timer(1f, true);
        timer.StartTimer(1f);
        timer.Tick(0.5f);
        Assert.True(timer.IsRunning);
        timer.Tick(0.6f);
        // 0.5 + 0.6 = 1.1 s passes the 1 s duration, so this tick finishes it.
        Assert.True(timer.OnFinished);
        Assert.True(timer.IsFinshed);
        timer.Tick(0.1f);
        // OnFinished holds only for the tick that finished. After the next tick the looping timer
        // is running again and reports progress 0.
        Assert.False(timer.OnFinished);
        Assert.True(timer.IsRunning);
        Assert.Equal(0f, timer.progress);
        var once = new Timer(1f);
        for (int i = 0; i < 2; i++) // a restarted one-shot timer finishes again
        {
            once.StartTimer(0.01f);
            once.Tick(0.02f);
            Assert.True(once.OnFinished);
        }
    }

    [Fact]
    public void Singleton_KeepsOneInstanceUntilDestroyed()
    {
        var first = RedPacketManager.Instance;
        Assert.Same(first, RedPacketManager.Instance);
        // Destroy clears the held instance, so the next Instance access builds a new one.
        Singleton<RedPacketManager>.Destroy();
        Assert.NotSame(first, RedPacketManager.Instance);
    }

    [Fact]
    public void CLock_TicksOnStartAndStopsWhenPaused()
    {
        var ticks = new List<long>();
        var clock = new CLock { tick = s => ticks.Add(s) };
        clock.Update();
        clock.Start();
        clock.Update();
        clock.Update();
        clock.Pause();
        clock.Update();
        // Update before Start ticks nothing. The first Update after Start ticks once with 0, the
        // next Update adds nothing, and a paused clock stays silent.
        Assert.Equal(new[] { 0L }, ticks);
        clock.Stop();
        clock.Start();
        clock.Update();
        // Stop followed by Start begins again, so the first Update ticks 0 once more.
        Assert.Equal(new[] { 0L, 0L }, ticks);
    }

    [Fact]
    public void ColorExtend_RoundTripsHex()
    {
        // ToHex writes RRGGBBAA in upper case. FromHex given six digits yields alpha 1.
        Assert.Equal("FF0000FF", Color.red.ToHex());
        var green = new Color().FromHex("00FF00");
        Assert.Equal(new Color(0, 1, 0, 1), green);
    }

    [Fact]
    public void TranformExtend_DestroysChildrenAtTheFrameEnd()
    {
        var parent = new GameObject("parent").transform;
        new GameObject("a").transform.SetParent(parent);
        new GameObject("b").transform.SetParent(parent);
        // Children are not removed at once: both remain until Host.Frame() ends the frame.
        parent.DestroyChildren();
        Assert.Equal(2, parent.childCount);
        Host.Frame();
        Assert.Equal(0, parent.childCount);
    }

    [Fact]
    public void SpritePackageCfg_ClampsSkinAndBackgroundIds()
    {
        var cfg = ScriptableObject.CreateInstance<SpritePackageCfg>();
        cfg.atlasArr = new[] { SpriteAtlas.Create("skin0"), SpriteAtlas.Create("skin1") };
        cfg.backgrounds = new[] { new Sprite { name = "bg0" }, new Sprite { name = "bg1" } };
        // Indices clamp to the array: 7 and 5 take the last entry, and -1 takes the first.
        Assert.Same(cfg.atlasArr[1], cfg.GetSpriteAtlas(7));
        Assert.Same(cfg.atlasArr[0], cfg.GetSpriteAtlas(-1));
        Assert.Equal("bg1", cfg.GetBackGround(5).name);
        Assert.Contains(cfg.GetRandomOne(), cfg.atlasArr);
    }

    [Fact]
    public void RedPacketManager_KeepsTheCountInPlayerPrefs()
    {
        Assert.Equal(0, RedPacketManager.GetTotalOpenRedPacketCount());
        RedPacketManager.SetTotalOpenRedPacketCount(3);
        // The count is stored in PlayerPrefs under this key and read back through the getter.
        Assert.Equal(3, PlayerPrefs.GetInt("total_open_red_packet_count", 0));
        Assert.Equal(3, RedPacketManager.GetTotalOpenRedPacketCount());
    }

    [Fact]
    public void GameSave_SavesAndLoadsThroughPlayerPrefs()
    {
        GameSave.Load();
        // With nothing saved yet, Load leaves the default data, whose item skin is 9.
        Assert.Equal(9, GameSave.data.itemSkin);
        GameSave.data.level = 5;
        GameSave.Save();
        GameSave.TotalPlayTimeSecondsIncrease();
        Singleton<GameSave>.Destroy();
        GameSave.Load();
        GameSave.Initialize();
        // The level and the play time count are read again after the singleton is destroyed and
        // reloaded.
        Assert.Equal(5, GameSave.data.level);
        Assert.Equal(1, GameSave.totalPlayTimeSeconds);
        // The saved data is stored as JSON text under this key.
        Assert.Contains("\"level\":5", PlayerPrefs.GetString("gameGameSave+SaveData"));
    }
}
