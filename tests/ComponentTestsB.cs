/*
 * Tests UI components by building GameObject hierarchies the way a scene would, then driving them
 * through properties, clicks, typed text and simulated time and asserting on what they show. The
 * constructor calls TestWorld.Reset, and xUnit creates a new instance for each test, so that reset
 * runs before every test. Most tests do their setup inside Host.Build and advance with Host.Frame
 * or Host.Wait; a few build objects directly and assert at once. Shared helpers create
 * RectTransform objects, set fields by reflection, reduce child activity to strings of 1 and 0,
 * and compare floats within a tolerance. Many asserts depend on indexes being clamped, on tweens
 * reaching their targets within the waited time, and on the order in which events fire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Library UI components, half B: each put on objects as a scene would and run.</summary>
public class ComponentTestsB
{
    /// <summary>
    /// xUnit runs this constructor once per test, so the reset below isolates each test from state
    /// left by the previous one.
    /// </summary>
    public ComponentTestsB()
    {
        TestWorld.Reset();
    }

    // ---- helpers ----
    static readonly Color Black = new Color(0, 0, 0, 1), Blue = new Color(0, 0, 1, 1), Yellow = new Color(1, 1, 0, 1);

    /// <summary>
    /// Always adds a RectTransform first, so every object built here is a UI object; extra
    /// component types follow in the order given. worldPositionStays is false when parenting, so
    /// local values set before parenting are kept rather than converted.
    /// </summary>
    static GameObject UI(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Assigns a field by name even when it is private, so tests can seed state that has no public
    /// setter, such as a serialized button or a starting counter.
    /// </summary>
    static void Set(object o, string field, object value)
    {
        // Climbs the base types because GetField with NonPublic does not return private fields
        // declared on a base class.
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(o, value); return; }
        }
        // An unknown name fails loudly with the field name rather than leaving the test running
        // against a default value.
        throw new ArgumentException(field);
    }

    static Sprite Spr(string name) => new Sprite { name = name };
    static List<Transform> Kids(Transform t) => t.Cast<Transform>().ToList();
    /// <summary>
    /// Encodes each direct child's activeSelf in sibling order, for example "11100" for five
    /// children with the first three active. Parent activity is ignored because activeSelf is used.
    /// </summary>
    static string Act(Transform t) => string.Concat(Kids(t).Select(c => c.gameObject.activeSelf ? "1" : "0"));
    /// <summary>
    /// Inclusive range check: with the default tolerance, 0.4 accepts anything from 0.39 to 0.41.
    /// </summary>
    static void Near(float expected, float actual, float tol = 0.01f) => Assert.InRange(actual, expected - tol, expected + tol);
    static void Near(Vector3 e, Vector3 a) { Near(e.x, a.x); Near(e.y, a.y); Near(e.z, a.z); }

    /// <summary>
    /// Builds n children spaced 40 units apart on x, starting at 0, and then adds the switch
    /// component. The bar test's width and position asserts rely on this spacing.
    /// </summary>
    static UISwitchChild Row(string name, Transform parent, int n, UISwitchChild.MODE mode)
    {
        var go = UI(name, parent);
        for (int i = 0; i < n; i++) UI("c" + i, go.transform).transform.localPosition = new Vector3(40 * i, 0, 0);
        var sw = go.AddComponent<UISwitchChild>();
        sw.mode = mode;
        return sw;
    }

    /// <summary>
    /// Records each UpdateChild call as the child's name plus "+" or "-", so a test can check both
    /// the state given to each child and the order of the calls.
    /// </summary>
    public class SwitchProbe : UISwitchBase
    {
        public List<string> calls = new List<string>();
        public override void UpdateChild(Transform child, bool state) => calls.Add(child.name + (state ? "+" : "-"));
    }

    // ---- tests ----
    [Fact]
    public void AmountBar_SizesToMaxAndShowsCounts()
    {
        UIAmountBar bar = null; UISwitchChild max = null, cur = null;
        Host.Build(() =>
        {
            var go = UI("Bar");
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 30);
            go.transform.position = new Vector3(100, 200, 0);
            max = Row("Max", go.transform, 5, UISwitchChild.MODE.DISPLAY_COUNT);
            cur = Row("Cur", go.transform, 5, UISwitchChild.MODE.DISPLAY_COUNT);
            bar = go.AddComponent<UIAmountBar>();
            bar.amountSwitchChild = max; bar.indexSwitchChild = cur; bar.maxCountLimit = 5;
        });
        var rt = bar.GetComponent<RectTransform>();
        // The expected widths fit 100 plus 40 per shown slot: 3 gives 220, a request of 8 clamps
        // to maxCountLimit 5 and gives 300, and -1 gives 100 with no slot shown.
        bar.maxCount = 3;
        Assert.Equal(new Vector2(220, 30), rt.sizeDelta);
        Assert.Equal("11100", Act(max.transform));
        bar.maxCount = 8;
        Assert.Equal(5, bar.maxCount);
        Assert.Equal(300f, rt.sizeDelta.x);
        // curCount is clamped to the same limit, so 9 reads back as 5.
        bar.curCount = 9;
        Assert.Equal(5, bar.curCount);
        bar.curCount = 2;
        Assert.Equal("11000", Act(cur.transform));
        bar.maxCount = -1;
        Assert.Equal(100f, rt.sizeDelta.x);
        Assert.Equal("00000", Act(max.transform));
        // The expected point is the bar's world position, x 100, plus one 40-unit step from Row's
        // spacing.
        Near(new Vector3(140, 200, 0), bar.GetChildPosition(1));
    }

    [Fact]
    public void SwitchChild_AppliesIndexByModeActionAndReverse()
    {
        UISwitchChild one = null, hide = null, color = null; SwitchProbe probe = null;
        Host.Build(() =>
        {
            one = Row("One", null, 4, UISwitchChild.MODE.SELECT_ONE);
            one.isReverse = true;
            hide = Row("Hide", null, 4, UISwitchChild.MODE.HIDE_COUNT);
            hide.action = UISwitchChild.ACTION.SCALE_ZERO;
            color = Row("Color", null, 3, UISwitchChild.MODE.DISPLAY_COUNT);
            color.action = UISwitchChild.ACTION.COLOR_INDEX;
            foreach (Transform c in color.transform)
            {
                c.gameObject.AddComponent<Image>();
                c.gameObject.AddComponent<UIColorIndex>().colors = new[] { Black, Color.white };
            }
            var p = UI("Probe");
            for (int i = 0; i < 3; i++) UI("p" + i, p.transform);
            probe = p.AddComponent<SwitchProbe>();
            probe.mode = UISwitchBase.MODE.DISPLAY_COUNT;
            probe.isReverse = true;
        });
        // With isReverse and four children, index 1 selects the child counted from the end, 4 - 1
        // - 1 = 2, which gives "0010".
        one.index = 1;
        Assert.Equal("0010", Act(one.transform));
        // 9 clamps to the last index, 3, and reversing maps it to child 0, which gives "1000".
        one.index = 9;
        Assert.Equal(3, one.index);
        Assert.Equal("1000", Act(one.transform));
        // SCALE_ZERO leaves every child active and shows the hidden ones by zero scale instead, so
        // the first three of four are scaled to zero for index 3.
        hide.index = 3;
        Assert.Equal("1111", Act(hide.transform));
        Assert.Equal(new[] { 0f, 0f, 0f, 1f }, Kids(hide.transform).Select(c => c.localScale.x));
        // COLOR_INDEX tints through each child's UIColorIndex: the two counted children take
        // colors[1], white, and the remaining one takes colors[0], black.
        color.index = 2;
        Assert.Equal(new[] { Color.white, Color.white, Black }, Kids(color.transform).Select(c => c.GetComponent<Image>().color));
        // The recorded order shows the reverse walk: p2 and p1 are counted on and p0 is off for
        // index 2.
        probe.index = 2;
        Assert.Equal(new[] { "p2+", "p1+", "p0-" }, probe.calls);
        // GetMaxIndex returns 3 here for three children, which is the child count rather than the
        // last index.
        Assert.Equal(3, probe.GetMaxIndex());
    }

    [Fact]
    public void AmountLerpBar_DamageShrinksThenHealTrailsUp()
    {
        UIAmountLerpBar bar = null; Image b1 = null, b2 = null;
        Host.Build(() =>
        {
            var go = UI("Hp");
            b1 = UI("B1", go.transform, typeof(Image)).GetComponent<Image>();
            b2 = UI("B2", go.transform, typeof(Image)).GetComponent<Image>();
            bar = go.AddComponent<UIAmountLerpBar>();
            bar.mColorBar1 = b1; bar.mColorBar2 = b2;
            bar.damageColor = Color.red; bar.healColor = Color.green;
            bar.progress = 0.3f;
        });
        // progress was set to 0.3 during setup, yet both bars still read full after the build.
        Assert.Equal(1f, b1.fillAmount);
        Assert.Equal(1f, b2.fillAmount);
        // The new value is compared with the displayed fill of 1, not with the 0.3 set earlier, so
        // 0.4 counts as damage: the front bar jumps and the back bar turns red and trails.
        bar.progress = 0.4f;
        Host.Frame();
        Assert.Equal(Color.red, b1.color);
        Assert.Equal(0.4f, b2.fillAmount);
        // After one frame the trailing bar has moved only a little from 1 toward 0.4.
        Assert.InRange(b1.fillAmount, 0.9f, 0.999f);
        Host.Wait(5);
        Near(0.4f, b1.fillAmount);
        // Rising from 0.4 to 0.9 is a heal, so the roles swap: bar 1 turns green and jumps to the
        // new value, and bar 2 climbs after it.
        bar.progress = 0.9f;
        Host.Frame();
        Assert.Equal(Color.green, b1.color);
        Assert.Equal(0.9f, b1.fillAmount);
        Assert.InRange(b2.fillAmount, 0.4f, 0.5f);
        Host.Wait(5);
        Near(0.9f, b2.fillAmount);
    }

    [Fact]
    public void AtlasFrame_ShowsTemplateFrameOrDefaultSprite()
    {
        var def = Spr("def");
        UIAtlasFrame frame = null; Image img = null;
        Host.Build(() =>
        {
            var go = UI("Icon", null, typeof(Image));
            img = go.GetComponent<Image>();
            frame = go.AddComponent<UIAtlasFrame>();
            frame.atlas = SpriteAtlas.Create("icons", Spr("icon_1"), Spr("icon_2"));
            frame.atlasNameTemplate = "icon_*";
            frame.defaultSprite = def;
        });
        // The "*" in the template is replaced by the index, so 2 gives "icon_2".
        frame.index = 2;
        Assert.Equal("icon_2", frame.frameName);
        // StartsWith allows the sprite taken from the atlas to carry a suffix after the frame
        // name.
        Assert.StartsWith("icon_2", img.sprite.name);
        // No frame exists for 7, so the default sprite is shown, and the index is kept as 7 rather
        // than clamped.
        frame.index = 7;
        Assert.Same(def, img.sprite);
        Assert.Equal(7, frame.index);
        // The random name must come from the atlas frames, and the image must follow it.
        frame.SetRandomFrameName();
        Assert.Contains(frame.frameName, new[] { "icon_1", "icon_2" });
        Assert.StartsWith(frame.frameName, img.sprite.name);
        frame.defaultSprite = null;
        frame.frameName = "none";
        // Uses == rather than Assert.Null because UnityEngine.Object overloads == for null checks.
        Assert.True(img.sprite == null);
    }

    [Fact]
    public void PageHandle_AddsUprightDotsAndSwitchesTabs()
    {
        UIPageHandle h = null;
        var changes = new List<int>();
        Host.Build(() =>
        {
            var go = UI("Dots");
            var dot = UI("Dot", go.transform);
            dot.transform.localEulerAngles = new Vector3(0, 0, 30);
            UI("Mark", dot.transform, typeof(Image));
            h = go.AddComponent<UIPageHandle>();
        });
        h.onTabChange.AddListener(changes.Add);
        // Init copies the single template dot until there are four. The clones come out upright,
        // with zero euler angles, although the template is turned 30 degrees.
        h.Init(0, 4);
        Assert.Equal(4, h.transform.childCount);
        for (int i = 1; i < 4; i++) Near(Vector3.zero, h.transform.GetChild(i).localEulerAngles);
        // Reads the alpha of each dot's first child, where the selected dot is expected at 1 and
        // the others at 0.6.
        float A(int i) => h.transform.GetChild(i).GetChild(0).GetComponent<Image>().color.a;
        Assert.Equal(new[] { 1f, 0.6f, 0.6f, 0.6f }, Enumerable.Range(0, 4).Select(A));
        // Gives dot 2 its own name so the click path resolves to that one dot.
        h.transform.GetChild(2).name = "Dot2";
        Assert.True(Host.Click("Dots/Dot2"));
        Assert.Equal(2, h.curIndex);
        Assert.Equal(new[] { 0.6f, 0.6f, 1f, 0.6f }, Enumerable.Range(0, 4).Select(A));
        // From page 2 the sequence is 3, then no change at the last page, then back to 2, then no
        // change because 2 is already current. That is why five actions (the click included)
        // record only three events.
        h.NextTab();
        h.NextTab();
        h.BackTab();
        h.ToggleTab(2);
        Assert.Equal(new[] { 2, 3, 2 }, changes);
        // An index outside the four pages leaves curIndex at 2 but dims every dot.
        h.ForceUpdateDisplay(9);
        Assert.Equal(2, h.curIndex);
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(0.6f, A(i)));
        // Shrinking to two pages deactivates the spare dots rather than removing them, so four
        // children remain.
        h.Init(0, 2);
        Assert.Equal("1100", Act(h.transform));

        // A dot with no child tints its own Graphic.
        Host.Build(() =>
        {
            var go = UI("Plain");
            UI("Dot", go.transform, typeof(Image));
            h = go.AddComponent<UIPageHandle>();
        });
        // With no child to tint, the dot's own Image takes the alpha.
        h.Init(0, 2);
        Assert.Equal(new[] { 1f, 0.6f }, h.GetComponentsInChildren<Image>().Select(i => i.color.a));
    }

    [Fact]
    public void ButtonGroup_ReportsClickedChildByIndexOrName()
    {
        UIButtonGroup g = null;
        var idx = new List<int>();
        var names = new List<string>();
        Host.Build(() =>
        {
            var go = UI("Group");
            UI("A", go.transform, typeof(Image), typeof(Button));
            UI("B", go.transform, typeof(Image));
            UI("C", go.transform, typeof(Image));
            g = go.AddComponent<UIButtonGroup>();
            // Set to 5 during setup, but the assert below expects 0 once the group has started.
            g.lastSelectIndex = 5;
        });
        g.OnButtonDownIndex.AddListener(idx.Add);
        g.OnButtonDown.AddListener(names.Add);
        Assert.Equal(0, g.lastSelectIndex);
        // C has no Button of its own, yet its click is still reported with sibling index 2.
        Assert.True(Host.Click("Group/C"));
        Assert.Equal(new[] { 2 }, idx);
        Assert.Equal("C", g.lastSelectGameobject.name);
        // In Name mode a click raises only the name event, so the index list keeps its single
        // entry.
        g.mode = UIButtonGroup.Mode.Name;
        Assert.True(Host.Click("Group/A"));
        Assert.Equal(new[] { "A" }, names);
        Assert.Single(idx);
        Assert.Equal(0, g.lastSelectIndex);
    }

    [Fact]
    public void CanvasFit_KeepsWidthMatchOnTallScreenAndClearsInstance()
    {
        UICanvasFit fit = null; CanvasScaler scaler = null;
        Host.Build(() =>
        {
            var go = UI("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
            scaler = go.GetComponent<CanvasScaler>();
            scaler.matchWidthOrHeight = 0.25f;
            fit = go.AddComponent<UICanvasFit>();
        });
        Assert.Same(fit, UICanvasFit.Instance);
        // 0.5625 is 9/16, the portrait width-to-height ratio the test expects.
        Near(0.5625f, fit.GetScreenRatioVertical(), 0.0001f);
        // On this tall screen the scaler's match value is left as set, 0.25, and
        // isMatchedHeightFull stays false.
        Assert.Equal(0.25f, scaler.matchWidthOrHeight);
        Assert.False(fit.isMatchedHeightFull);
        Object.Destroy(fit.gameObject);
        // Object.Destroy takes effect at the end of the frame, so a frame must pass before the
        // instance is expected to clear.
        Host.Frame();
        Assert.Null(UICanvasFit.Instance);
    }

    [Fact]
    public void ColorIndex_ColoursGraphicsShadowOrEvent()
    {
        var cols = new[] { Color.red, Color.green, Blue };
        var root = UI("Tint", null, typeof(Image));
        var txt = UI("T", root.transform, typeof(Text)).GetComponent<Text>();
        var off = UI("Off", root.transform, typeof(Image));
        off.SetActive(false);
        var ci = root.AddComponent<UIColorIndex>();
        ci.colors = cols; ci.forEachChild = true;
        // 9 clamps to the last of three colours, index 2, blue.
        ci.index = 9;
        Assert.Equal(2, ci.index);
        Assert.Equal(Blue, root.GetComponent<Image>().color);
        Assert.Equal(Blue, txt.color);
        // forEachChild reaches the active Text child but leaves the inactive "Off" image untinted.
        Assert.NotEqual(Blue, off.GetComponent<Image>().color);

        var sh = UI("S", null, typeof(Shadow));
        var cs = sh.AddComponent<UIColorIndex>();
        cs.colors = cols; cs.type = UIColorIndex.TYPE.Shadow;
        cs.index = 1;
        Assert.Equal(Color.green, sh.GetComponent<Shadow>().effectColor);

        var ev = new GameObject("E").AddComponent<UIColorIndex>();
        ev.colors = cols; ev.type = UIColorIndex.TYPE.Event;
        Color got = Color.white;
        ev.colorEvent.AddListener(c => got = c);
        // -2 clamps to index 0, red. The Event type passes the colour to listeners and records it
        // in curColor.
        ev.index = -2;
        Assert.Equal(Color.red, got);
        Assert.Equal(Color.red, ev.curColor);
    }

    [Fact]
    public void DisplayList_ShowsChildrenByNameOrIndex()
    {
        var go = UI("List");
        foreach (var n in new[] { "a", "b", "c" }) UI(n, go.transform);
        var list = go.AddComponent<UIDisplayList>();
        // Children named in the list are shown and all others hidden: a and c give "101".
        list.SetDisplay(new[] { "a", "c" });
        Assert.Equal("101", Act(go.transform));
        // Index 7 is out of range and is skipped; only child 1 is shown.
        list.SetDisplay(new[] { 1, 7 });
        Assert.Equal("010", Act(go.transform));
        var seen = new List<string>();
        // The callback is given only active children, here just "b".
        list.UpdateDisplayChild(t => seen.Add(t.name));
        Assert.Equal(new[] { "b" }, seen);
    }

    [Fact]
    public void DropList_OpensAndClosesByTweeningHeight()
    {
        UIDropList drop = null; RectTransform area = null;
        var shown = new List<bool>();
        Host.Build(() =>
        {
            var go = UI("Drop");
            area = UI("Area", go.transform).GetComponent<RectTransform>();
            area.sizeDelta = new Vector2(200, 600);
            var btn = UI("Btn", go.transform, typeof(Image), typeof(Button));
            drop = go.AddComponent<UIDropList>();
            drop.contentArea = area;
            // The button is assigned by reflection because the component keeps it in a private
            // serialized field.
            Set(drop, "m_Button", btn.GetComponent<Button>());
        });
        drop.onChangeDisplay.AddListener(shown.Add);
        // After setup the area is collapsed to a height of 128 while its width stays 200.
        Assert.Equal(new Vector2(200, 128), area.sizeDelta);
        Assert.True(Host.Click("Drop/Btn"));
        Host.Wait(0.2f);
        // 0.2 seconds into opening, the height is partway between 128 and 600.
        Assert.InRange(area.sizeDelta.y, 129f, 599f);
        // A second click while the tween runs does not reverse it: 0.3 seconds later the list is
        // open at the full 600.
        Host.Click("Drop/Btn");
        Host.Wait(0.3f);
        Assert.True(drop.isShow);
        Assert.Equal(new Vector2(200, 600), area.sizeDelta);
        // The closing click collapses the area back to 128 within half a second.
        Host.Click("Drop/Btn");
        Host.Wait(0.5f);
        Assert.False(drop.isShow);
        Assert.Equal(128f, area.sizeDelta.y);
        Assert.Equal(new[] { false, true }, shown);
    }

    [Fact]
    public void FrameAnimate_StepsFramesAndSwitchesByName()
    {
        var s = new[] { Spr("a"), Spr("b"), Spr("c"), Spr("d"), Spr("e") };
        UIFrameAnimate anim = null; Image img = null;
        Host.Build(() =>
        {
            var go = UI("Anim", null, typeof(Image));
            img = go.GetComponent<Image>();
            anim = go.AddComponent<UIFrameAnimate>();
            anim.aniDataList = new[]
            {
                new UIFrameAnimate.AniData { name = "idle", sprites = new[] { s[0], s[1], s[2] }, speed = 0.5f },
                new UIFrameAnimate.AniData { name = "run", sprites = new[] { s[3], s[4] }, speed = 0.5f },
                new UIFrameAnimate.AniData { name = "once", sprites = new[] { s[0], s[1], s[2] }, speed = 0.5f, loop = false },
            };
        });
        // The first clip, idle, starts on its first sprite.
        Assert.Same(s[0], img.sprite);
        Assert.Equal("idle", anim.aniName);
        // With speed 0.5 the asserts fit one frame every half second: 0.6 seconds gives frame 1,
        // and 1.6 seconds gives frame 3, which wraps to frame 0 of three.
        Host.Wait(0.6f);
        Assert.Same(s[1], img.sprite);
        Host.Wait(1.0f);
        Assert.Same(s[0], img.sprite);
        // Switching by name selects the clip at list index 1. The assert expects run's second
        // sprite at once, not its first.
        anim.aniName = "run";
        Assert.Equal(1, anim.aniIndex);
        Assert.Same(s[4], img.sprite);
        Host.Wait(0.5f);
        Assert.Same(s[3], img.sprite);
        anim.aniName = "once"; // not looping: from its first frame, then holds the last
        Assert.Same(s[0], img.sprite);
        Host.Wait(1.75f);
        Assert.Same(s[2], img.sprite);
    }

    [Fact]
    public void FrameIndex_PicksClampedSpriteAndKeepsItOnEmptySlot()
    {
        // Slot 2 is left null to check that an empty slot does not clear the image.
        var s = new[] { Spr("off"), Spr("on"), null, Spr("max") };
        var go = UI("Frame", null, typeof(Image));
        var img = go.GetComponent<Image>();
        var fi = go.AddComponent<UIFrameIndex>();
        fi.sprites = s;
        fi.index = 1;
        Assert.Same(s[1], img.sprite);
        // targetImage is found on the same object without being assigned.
        Assert.Same(img, fi.targetImage);
        // The null slot keeps the previous sprite, although the index still records 2.
        fi.index = 2;
        Assert.Same(s[1], img.sprite);
        Assert.Equal(2, fi.index);
        // Out-of-range values clamp at both ends: 9 to 3 and -1 to 0.
        fi.index = 9;
        Assert.Same(s[3], img.sprite);
        Assert.Equal(3, fi.index);
        fi.index = -1;
        Assert.Same(s[0], img.sprite);
    }

    [Fact]
    public void GoldBar_RollsToSavedGoldAndMoney()
    {
        Text gold = null, money = null;
        // Pairs a roll number with a gold bar on one Text object, so the bar pushes saved values
        // into the roll and the roll writes the text.
        Text Bar(string name, UIGoldBar.Type type, UIRollNumber.VALUE_TYPE vt)
        {
            var go = UI(name, null, typeof(Text));
            var r = go.AddComponent<UIRollNumber>();
            r.valueType = vt;
            var b = go.AddComponent<UIGoldBar>();
            b.type = type; b.rollNumber = r;
            return go.GetComponent<Text>();
        }
        Host.Build(() =>
        {
            gold = Bar("Gold", UIGoldBar.Type.Gold, UIRollNumber.VALUE_TYPE.INTEGER);
            money = Bar("Money", UIGoldBar.Type.Money, UIRollNumber.VALUE_TYPE.PERCENTAGE);
        });
        // The saved values change after the build; three seconds is long enough for both rolls to
        // arrive.
        GameSave.data.gold = 250;
        GameSave.data.money = 0.5f;
        Host.Wait(3);
        Assert.Equal("250", gold.text);
        // The money value 0.5 is shown as a percentage, "50%".
        Assert.Equal("50%", money.text);
        // A drop in gold rolls down to the new value in the same way.
        GameSave.data.gold = 40;
        Host.Wait(3);
        Assert.Equal("40", gold.text);
    }

    [Fact]
    public void GridPattern_PlacesCellsFromPatternAndHidesRest()
    {
        var go = UI("Grid");
        UI("Tile", go.transform, typeof(Image));
        go.transform.eulerAngles = new Vector3(0, 0, 45);
        var grid = go.AddComponent<UIGridPattern>();
        // Rows are separated by commas and each 1 is a cell: "111,010" has four cells, so the
        // single tile is copied up to four children.
        grid.LoadFromData("111,010", 0);
        Assert.Equal(4, go.transform.childCount);
        // The 45-degree turn on the grid itself is cleared to 0, compared to three decimal places.
        Assert.Equal(0f, go.transform.eulerAngles.z, 3);
        var pos = Kids(go.transform).Select(c => c.localPosition).ToArray();
        // Cells are 70 apart and centred: columns at -70, 0 and 70, rows at y 35 and -35, so cell
        // 3, the middle of row two, lands at 0, -35.
        Near(new Vector3(-70, 35, 0), pos[0]);
        Near(new Vector3(70, 35, 0), pos[2]);
        Near(new Vector3(0, -35, 0), pos[3]);
        // A 90-degree load turns the one-by-two row into a vertical pair 70 apart, and the two
        // cells it does not need are hidden.
        grid.LoadFromData("11", 90);
        Assert.Equal("1100", Act(go.transform));
        Near(new Vector3(0, 35, 0), go.transform.GetChild(0).localPosition);
        Near(new Vector3(0, -35, 0), go.transform.GetChild(1).localPosition);
    }

    [Fact]
    public void GroupAnimate_FadesInAndMovesChildrenToRestThenOut()
    {
        UIGroupAnimate fade = null, move = null, vert = null;
        // Makes three Image children at rest heights 0, 100 and 200 under one animated group.
        UIGroupAnimate Group(string n, UIGroupAnimate.AnimateType t)
        {
            var go = UI(n);
            for (int i = 0; i < 3; i++) UI("c" + i, go.transform, typeof(Image)).transform.localPosition = new Vector3(0, 100 * i, 0);
            var g = go.AddComponent<UIGroupAnimate>();
            g.animateType = t;
            return g;
        }
        Host.Build(() =>
        {
            fade = Group("Fade", UIGroupAnimate.AnimateType.Fade);
            move = Group("Move", UIGroupAnimate.AnimateType.MoveBottomToTop);
            move.easeValuePopIn = 0.5f; move.easeValuePopOut = 0.5f;
            vert = Group("Vert", UIGroupAnimate.AnimateType.MoveCenterVertical);
            foreach (RectTransform c in vert.transform) c.sizeDelta = new Vector2(100, 80);
        });
        Host.Frame();
        // One enter pass: the child at rest y 0 starts a height below, not back above.
        Assert.True(vert.transform.GetChild(0).localPosition.y < 0);
        var f1 = fade.transform.GetChild(1).GetComponent<Image>();
        var m1 = move.transform.GetChild(1);
        Assert.True(f1.gameObject.activeSelf);
        Assert.InRange(f1.color.a, 0f, 0.1f);
        // Child 1 rests at y 100 and starts at -100, 200 below, fully transparent through the
        // CanvasGroup the animation uses.
        Near(-100f, m1.localPosition.y);
        Assert.Equal(0f, m1.GetComponent<CanvasGroup>().alpha);
        Host.Wait(1.5f);
        Assert.All(Kids(fade.transform), c => Assert.Equal(1f, c.GetComponent<Image>().color.a));
        Assert.All(Kids(move.transform), c => Assert.Equal(1f, c.GetComponent<CanvasGroup>().alpha));
        Near(100f, m1.localPosition.y);
        // PopEnd runs the move backwards, returning the child to -100 and alpha 0.
        move.PopEnd();
        Host.Wait(1.5f);
        Near(-100f, m1.localPosition.y);
        Assert.Equal(0f, m1.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void GroupFade_FadesInHoldsFadesOutThenSignals()
    {
        UIGroupFade f = null; CanvasGroup cg = null;
        int done = 0;
        Host.Build(() =>
        {
            var go = UI("Fade", null, typeof(CanvasGroup));
            cg = go.GetComponent<CanvasGroup>();
            f = go.AddComponent<UIGroupFade>();
            // Timeline: fade in 0 to 0.5 seconds, hold to 1.0, fade out to 1.5.
            f.fadeIn = 0.5f; f.fadeWait = 0.5f; f.fadeOut = 0.5f; f.autoStart = true;
        });
        f.onFadeOut.AddListener(() => done++);
        Assert.Equal(0f, cg.alpha);
        Host.Wait(0.25f);
        // At 0.25 seconds the fade in is about halfway.
        Assert.InRange(cg.alpha, 0.3f, 0.7f);
        Host.Wait(0.5f);
        Assert.Equal(1f, cg.alpha);
        Host.Wait(0.5f);
        // At 1.25 seconds, halfway through the fade out.
        Assert.InRange(cg.alpha, 0.1f, 0.9f);
        // By 2.0 seconds the fade out has ended, the listener has run once and isFading is false.
        Host.Wait(0.75f);
        Assert.Equal(0f, cg.alpha);
        Assert.Equal(1, done);
        Assert.False(f.isFading);
        // Calling FadeOut by hand runs only the out phase and signals again.
        f.FadeOut();
        Host.Wait(0.25f);
        Assert.InRange(cg.alpha, 0.1f, 0.9f);
        Host.Wait(0.5f);
        Assert.Equal(2, done);
    }

    [Fact]
    public void ImageFlyTo_EmitsPooledIconsThatLandAndReturn()
    {
        UIImageFlyTo fly = null; BhvEasyPool pool = null;
        var s = new[] { Spr("x"), Spr("y") };
        Host.Build(() =>
        {
            var go = UI("Fly");
            go.transform.position = new Vector3(100, 200, 0);
            UI("Icon", go.transform, typeof(Image));
            pool = go.AddComponent<BhvEasyPool>();
            pool.initCacheSize = 2;
            fly = go.AddComponent<UIImageFlyTo>();
            fly.animateType = UIImageFlyTo.AnimateType.JumpTo;
            fly.emitTime = 0.1f; fly.duration = 0.3f; fly.moveDelayTime = 0.1f;
        });
        // Three icons are emitted although the pool was created with room for two, and the last
        // sprite repeats the first.
        fly.Emit(new Vector3(500, 1500, 0), new List<Sprite> { s[0], s[1], s[0] });
        // With emitTime 0.1 the icons leave one at a time, so at 0.15 seconds only the first,
        // showing sprite x, is active.
        Host.Wait(0.15f);
        var flying = Kids(fly.transform).Where(c => c.gameObject.activeSelf).ToList();
        Assert.Single(flying);
        Assert.Same(s[0], flying[0].GetComponent<Image>().sprite);
        Host.Wait(2);
        // Every icon returns to the pool once it lands, so the stack holds all three and no child
        // remains active.
        Assert.Equal(3, pool.stack.Count);
        Assert.Equal("0000", Act(fly.transform));
        Assert.All(pool.stack, o => Near(new Vector3(500, 1500, 0), o.transform.position));
    }

    [Fact]
    public void InputCounter_ButtonsAndTypingStayInRange()
    {
        UIInputCounter c = null;
        var seen = new List<int>();
        Host.Build(() =>
        {
            var go = UI("Counter");
            c = go.AddComponent<UIInputCounter>();
            c.numberField = UI("Field", go.transform, typeof(Image), typeof(InputField)).GetComponent<InputField>();
            c.buttonLeft = UI("Minus", go.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            c.buttonRight = UI("Plus", go.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            c.max = 4;
            // The starting count is written straight into the private field so the field text can
            // be checked after setup.
            Set(c, "_counter", 2);
        });
        c.onCounterChange.AddListener(seen.Add);
        Assert.Equal("2", c.numberField.text);
        // Plus raises the count to 3 and then 4. The third click is stopped at max 4 and raises no
        // event.
        for (int i = 0; i < 3; i++) Host.Click("Counter/Plus");
        Assert.Equal(4, c.counter);
        Assert.Equal("4", c.numberField.text);
        // Text that is not a number resets the counter to 0.
        Host.Type("Counter/Field", "abc");
        Assert.Equal("0", c.numberField.text);
        // Minus at 0 raises no event, and typing 99 is clamped to max 4. Together this gives the
        // event list 3, 4, 0, 4, 3.
        Host.Click("Counter/Minus");
        Host.Type("Counter/Field", "99");
        Assert.Equal("4", c.numberField.text);
        Host.Click("Counter/Minus");
        Assert.Equal(3, c.counter);
        Assert.Equal(new[] { 3, 4, 0, 4, 3 }, seen);
    }

    [Fact]
    public void LayoutFill_ClonesCellsBeforeSiblingsWake()
    {
        GameObject list = null, list2 = null;
        Host.Build(() =>
        {
            list = UI("List");
            UI("Cell", list.transform, typeof(Image));
            list.AddComponent<UIButtonGroup>();
            list.AddComponent<UILayoutFill>().maxCount = 4;
            var prefab = UI("Prefab");
            prefab.SetActive(false);
            list2 = UI("List2");
            var fill = list2.AddComponent<UILayoutFill>();
            fill.prefab = prefab; fill.maxCount = 3;
        });
        // The single Cell is copied to four children without renaming. Each copy has a Button
        // because the button group on the same object handles all four cells.
        Assert.Equal(4, list.transform.childCount);
        Assert.All(Kids(list.transform), c => { Assert.Equal("Cell", c.name); Assert.True(c.GetComponent<Button>() != null); });
        Assert.Equal(3, list2.transform.childCount);
        // When a prefab is given, the clones are copies of it, here inactive, and keep its name.
        Assert.Equal("Prefab", list2.transform.GetChild(2).name);
    }

    [Fact]
    public void Manager_ReusesOrInstantiatesWindowsAndLocksTouch()
    {
        UIManager m = null; GameObject home = null, mask = null;
        Host.Build(() =>
        {
            var go = UI("UI");
            mask = UI("Mask", go.transform, typeof(Image));
            home = UI("Home", go.transform);
            home.AddComponent<UIDisplayList>();
            var prefab = UI("Shop");
            prefab.AddComponent<UIGridPattern>();
            prefab.transform.localScale = new Vector3(2, 2, 2);
            prefab.GetComponent<RectTransform>().offsetMin = new Vector2(5, 5);
            prefab.SetActive(false);
            m = go.AddComponent<UIManager>();
            m.hideOnStart = true; m.mUILockMask = mask; m.mPrefabList = new[] { prefab };
        });
        Assert.Same(m, UIManager.Instance);
        // hideOnStart deactivates the existing window and the lock mask.
        Assert.False(home.activeSelf);
        Assert.False(mask.activeSelf);
        // The mask was the first child; once the manager has started it sits after Home, at index
        // 1.
        Assert.Equal(1, mask.transform.GetSiblingIndex());
        // GetWindow finds the existing child that carries the requested component and activates
        // it.
        Assert.Same(home.GetComponent<UIDisplayList>(), m.GetWindow<UIDisplayList>());
        Assert.True(home.activeSelf);
        // No child has this component, so OpenWindow instantiates the matching prefab under the
        // manager. It resets the copy's scale to one and its offsetMin to zero and activates it.
        var shop = m.OpenWindow<UIGridPattern>();
        Assert.Same(m.transform, shop.transform.parent);
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(Vector3.one, shop.transform.localScale);
        Assert.Equal(Vector2.zero, shop.GetComponent<RectTransform>().offsetMin);
        Assert.Same(shop, m.GetWindow<UIGridPattern>());
        Assert.Equal(3, m.transform.childCount);
        // A type that matches neither a child nor a prefab returns null.
        Assert.Null(m.GetWindow<UIPivotIndex>());
        // Locking touch shows the mask and moves it to the last sibling index, 2, above the new
        // window.
        m.LockUserTouch(true);
        Assert.True(mask.activeSelf);
        Assert.Equal(2, mask.transform.GetSiblingIndex());
    }

    [Fact]
    public void PageView_MakesPagesFromFillCountAndSnapsAfterPageToAndDrag()
    {
        UIPageView pv = null; UIPageHandle dots = null; RectTransform content = null;
        var changed = new List<int>();
        Host.Build(() =>
        {
            var go = UI("PV", null, typeof(Image), typeof(ScrollRect));
            go.transform.position = new Vector3(540, 960, 0);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 300);
            content = UI("Content", go.transform).GetComponent<RectTransform>();
            var d = UI("Dots");
            UI("Mark", UI("Dot", d.transform).transform, typeof(Image));
            dots = d.AddComponent<UIPageHandle>();
            pv = go.AddComponent<UIPageView>();
            pv.content = content; pv.cellPrefab = UI("Cell"); pv.cellPrefabFillCount = 3; pv.mPageHandle = dots;
            pv.OnPageChanged = changed.Add;
        });
        Assert.Equal(0, pv.page); // read before the first page: OnPageChanged(0) still fires
        Host.Frame();
        var scroll = pv.GetComponent<ScrollRect>();
        Assert.Equal(3, content.childCount);
        // Each page is 400 wide, the view width, and placed by its centre: page 1 sits at 400 +
        // 200 = 600, and three pages make the content 1200 wide.
        Assert.Equal(600f, content.GetChild(1).localPosition.x);
        Assert.Equal(new Vector2(1200, 300), content.sizeDelta);
        Assert.Equal(3, dots.transform.childCount);
        pv.PageTo(2);
        Host.Wait(0.5f);
        Assert.Equal(2, pv.page);
        // The scroll range is 1200 - 400 = 800, so page 2 at offset 800 reads 1.
        Near(1f, scroll.horizontalNormalizedPosition);
        Assert.Equal(2, dots.curIndex);
        Assert.Equal(new[] { 0, 2 }, changed);
        // Holding at the view's centre and moving 300 to the right drags the content back from 800
        // to 500, and 500 / 800 = 0.625.
        Host.Hold(540, 960);
        Host.Hold(840, 960);
        Near(0.625f, scroll.horizontalNormalizedPosition);
        Host.Release();
        Host.Wait(0.5f);
        // On release the pager snaps to the nearest page, 1, at offset 400, which is 0.5, and the
        // dots follow it.
        Assert.Equal(1, pv.page);
        Near(0.5f, scroll.horizontalNormalizedPosition);
        Assert.Equal(1, dots.curIndex);
    }

    [Fact]
    public void PivotAndPositionIndex_ApplyClampedEntry()
    {
        var go = UI("Pivot");
        var pi = go.AddComponent<UIPivotIndex>();
        pi.pivots = new[] { Vector2.zero, new Vector2(0.5f, 0.5f), Vector2.one };
        // Both pivot index values clamp, 5 to 2 and -1 to 0.
        pi.index = 5;
        Assert.Equal(Vector2.one, go.GetComponent<RectTransform>().pivot);
        Assert.Equal(2, pi.index);
        pi.index = -1;
        Assert.Equal(Vector2.zero, go.GetComponent<RectTransform>().pivot);

        var po = UI("Pos");
        // While the object is inactive, setting the index does not move it.
        po.SetActive(false);
        var px = po.AddComponent<UIPositionIndex>();
        px.postions = new[] { Vector3.zero, new Vector3(10, 20, 0), new Vector3(30, 40, 0) };
        px.index = 2;
        Assert.Equal(Vector3.zero, po.transform.localPosition);
        po.SetActive(true);
        px.index = 1;
        Assert.Equal(new Vector3(10, 20, 0), po.transform.localPosition);
        // 8 clamps to the last position, 30, 40.
        px.index = 8;
        Assert.Equal(new Vector3(30, 40, 0), po.transform.localPosition);
    }

    [Fact]
    public void PopAnimate_ScalesInThenOutAndDestroys_OrSlidesOutAndHides()
    {
        UIPopAnimate pop = null, slide = null; Image dark = null; GameObject box = null, box2 = null;
        Host.Build(() =>
        {
            var go = UI("Pop");
            dark = UI("Dark", go.transform, typeof(Image)).GetComponent<Image>();
            dark.color = new Color(0, 0, 0, 0.5f);
            box = UI("Box", go.transform);
            pop = go.AddComponent<UIPopAnimate>();
            pop.darkImage = dark; pop.content = box; pop.delayEndTime = 0.5f;
            var go2 = UI("Slide");
            box2 = UI("Box", go2.transform);
            slide = go2.AddComponent<UIPopAnimate>();
            slide.content = box2; slide.isAutoStartAnimate = false; slide.isFadeOutDisable = true;
            slide.animatePopOut = UIPopAnimate.ANIMATE_STATE.MOVE_UP; slide.easeValuePopOut = 0.25f;
        });
        // At the start the pop-in is at alpha 0, content scale 0.7 and the dark backdrop fully
        // transparent.
        Assert.Equal(0f, pop.canvasGroup.alpha);
        Near(0.7f, box.transform.localScale.x);
        Assert.Equal(0f, dark.color.a);
        Host.Wait(0.6f);
        Assert.Equal(1f, pop.canvasGroup.alpha);
        Near(1f, box.transform.localScale.x);
        // The backdrop fades back to the 0.5 alpha it was given, not to 1.
        Near(0.5f, dark.color.a);
        Host.Wait(1.3f);
        // Auto start also runs the pop-out after delayEndTime and destroys the object; the check
        // uses Unity's overloaded == to detect that.
        Assert.True(pop == null);
        int called = 0;
        // With isFadeOutDisable the slide hides the object instead of destroying it, and the
        // callback runs once at the end.
        slide.PopEnd(() => called++);
        Host.Wait(0.6f);
        Assert.False(slide.gameObject.activeSelf);
        Assert.Equal(1, called);
        // MOVE_UP leaves the content 480 above its start, with the group alpha at 0.
        Near(480f, box2.transform.localPosition.y);
        Assert.Equal(0f, slide.canvasGroup.alpha);
        slide.gameObject.SetActive(true); // reused: pops in at its place again
        slide.PopStart();
        Host.Wait(0.6f);
        Near(0f, box2.transform.localPosition.y);
    }

    [Fact]
    public void ProgressAmount_TrailsChangesAndPulsesInDanger()
    {
        UIProgressAmount p = null; Image bg = null, bottom = null, top = null;
        Host.Build(() =>
        {
            var go = UI("Prog");
            bg = UI("Bg", go.transform, typeof(Image)).GetComponent<Image>();
            bottom = UI("Bottom", go.transform, typeof(Image)).GetComponent<Image>();
            top = UI("Top", go.transform, typeof(Image)).GetComponent<Image>();
            p = go.AddComponent<UIProgressAmount>();
            p.imageBg = bg; p.imageBottom = bottom; p.imageTop = top; p.progress = 1;
            p.colorBg = Black; p.colorDanger = Color.red; p.colorHeal = Color.green;
            p.colorReduce = Yellow; p.colorIncrease = Blue;
        });
        Host.Frame();
        // Full progress shows the top bar in the heal colour.
        Assert.Equal(Color.green, top.color);
        Assert.Equal(1f, top.fillAmount);
        // A drop makes the top bar jump down while the bottom bar trails from near 1 in the reduce
        // colour.
        p.progress = 0.5f;
        Host.Frame();
        Assert.Equal(0.5f, top.fillAmount);
        Assert.InRange(bottom.fillAmount, 0.9f, 0.999f);
        Assert.Equal(Yellow, bottom.color);
        p.progress = 0.1f;
        // At 0.1 progress the background pulses toward the danger colour; after 3.25 seconds the
        // pulse is expected near its red peak.
        Host.Wait(3.25f);
        Assert.Equal(0.1f, bottom.fillAmount);
        Assert.True(bg.color.r > 0.8f, "danger pulse at its red peak");
        // A rise reverses the roles: the bottom bar jumps to 0.9 in the increase colour and the
        // top bar climbs from below.
        p.progress = 0.9f;
        Host.Frame();
        Assert.Equal(0.9f, bottom.fillAmount);
        Assert.Equal(Blue, bottom.color);
        Assert.True(top.fillAmount < 0.2f);
        Host.Wait(3);
        Assert.Equal(0.9f, top.fillAmount);
        // Out of the danger range, the background's red falls back to the black background colour.
        Near(0f, bg.color.r);
    }

    [Fact]
    public void RollCustom_EasesSliderToTargetAfterDelay()
    {
        UIRollCustom roll = null; Slider slider = null;
        int ends = 0;
        Host.Build(() =>
        {
            var go = UI("Roll", null, typeof(Slider));
            slider = go.GetComponent<Slider>();
            roll = go.AddComponent<UIRollCustom>();
            roll.compType = UIRollCustom.ComponentType.Slider;
            // A target written into the private field starts a roll from the slider's 0 once the
            // object is running.
            Set(roll, "_targetValue", 0.8f);
        });
        roll.scrollEndEvent.AddListener(() => ends++);
        Assert.Equal(0f, slider.value);
        Host.Wait(0.1f);
        Assert.InRange(slider.value, 0.1f, 0.7f);
        Host.Wait(2);
        Near(0.8f, slider.value, 0.002f);
        // The first roll ends near 0.8 within 0.002 and raises one end event.
        Assert.Equal(1, ends);
        // runWaitTimer delays the start: 0.3 seconds after ScrollTo the slider still shows 0.8.
        roll.runWaitTimer = 0.5f;
        roll.ScrollTo(0.2f);
        Host.Wait(0.3f);
        Near(0.8f, slider.value, 0.002f);
        Host.Wait(2);
        Near(0.2f, slider.value, 0.002f);
        Assert.Equal(2, ends);

        int starts = 0;
        roll.scrollStartEvent.AddListener(() => starts++);
        roll.lerpValue = 0.5f;
        roll.ScrollTo(0.75f);
        Host.Wait(0.4f);
        // Asking for the same target again during the wait does not start a second roll: one start
        // event, and a third end event in all.
        roll.ScrollTo(0.75f); // again during the wait: still one roll
        Host.Wait(1);
        Assert.Equal(0.75f, slider.value);
        Assert.Equal((1, 3), (starts, ends));
    }

    [Fact]
    public void RollNumber_RollsToTargetAndFormatsTimers()
    {
        UIRollNumber roll = null; Text text = null;
        int ends = 0;
        Host.Build(() =>
        {
            var go = UI("Num", null, typeof(Text));
            text = go.GetComponent<Text>();
            roll = go.AddComponent<UIRollNumber>();
            roll.formatTemplate = "x{{0}}"; roll.showPlusSymbol = true;
        });
        int starts = 0;
        roll.scrollEndEvent.AddListener(() => ends++);
        roll.scrollStartEvent.AddListener(() => starts++);
        // showPlusSymbol puts "+" before the formatted text, so 0 reads "+x0".
        Assert.Equal("+x0", text.text);
        roll.targetValue = 100;
        Host.Wait(0.1f);
        // Substring(2) removes the "+x" prefix so the partly rolled number can be parsed.
        Assert.InRange(int.Parse(text.text.Substring(2)), 1, 99);
        Host.Wait(2);
        Assert.Equal("+x100", text.text);
        Assert.Equal(1, ends);
        roll.formatTemplate = "{{0}}"; roll.showPlusSymbol = false;
        roll.valueType = UIRollNumber.VALUE_TYPE.TIMER_FULL;
        roll.ForceSetValue(307);
        // TIMER_FULL formats hours, minutes and seconds: 307 is 5 minutes and 7 seconds.
        Assert.Equal("0:05:07", text.text);
        roll.valueType = UIRollNumber.VALUE_TYPE.TIMER;
        roll.ForceSetValue(3725);
        // TIMER formats minutes and seconds only: 3725 is 62 minutes and 5 seconds, so the minutes
        // do not wrap into hours.
        Assert.Equal("62:05", text.text);
        roll.ForceSetValue(0);
        roll.targetValue = 60;
        Host.Wait(3);
        Assert.Equal("01:00", text.text); // the roll ends on the target, not just short of it
        roll.valueType = UIRollNumber.VALUE_TYPE.PERCENTAGE;
        roll.runWaitTimer = 0.5f;
        roll.ForceSetValue(0);
        // With a 0.5-second wait the text holds "0%" at first; 0.456 finally rounds to "46%".
        roll.targetValue = 0.456f;
        Host.Wait(0.3f);
        Assert.Equal("0%", text.text);
        Host.Wait(2);
        Assert.Equal("46%", text.text);
        Assert.Equal(4, starts);
    }

    [Fact]
    public void SafeArea_ClearsInsetsOnNonNotchedScreen()
    {
        RectTransform rt = null; UISafeArea safe = null;
        Host.Build(() =>
        {
            var go = UI("Safe", UI("Canvas").transform);
            rt = go.GetComponent<RectTransform>();
            rt.offsetMin = new Vector2(10, 20);
            rt.offsetMax = new Vector2(-10, -20);
            safe = go.AddComponent<UISafeArea>();
        });
        // On a screen the component does not treat as notched, it clears both insets to zero.
        Assert.False(safe.IsIPhoneX());
        Assert.Equal(Vector2.zero, rt.offsetMin);
        Assert.Equal(Vector2.zero, rt.offsetMax);
    }

    [Fact]
    public void SettingButton_TogglesAudioFlagsIconsAndPrefs()
    {
        UIFrameIndex music = null, sound = null;
        UIFrameIndex Toggle(string n, Transform p)
        {
            var b = UI(n, p, typeof(Image), typeof(Button));
            var fi = UI("Icon", b.transform, typeof(Image)).AddComponent<UIFrameIndex>();
            fi.sprites = new[] { Spr("off"), Spr("on") };
            return fi;
        }
        Host.Build(() =>
        {
            var go = UI("Settings");
            music = Toggle("Music", go.transform);
            sound = Toggle("Sound", go.transform);
            var sb = go.AddComponent<UISettingButton>();
            sb.mToggleMusic = music.transform.parent.GetComponent<Button>();
            sb.mToggleSound = sound.transform.parent.GetComponent<Button>();
        });
        Host.Frame();
        // Reads the audio manager singleton only after a frame, when the settings button has run.
        var audio = VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance;
        // Both toggles start on, and index 1 is the "on" sprite.
        Assert.Equal(1, music.index);
        Assert.Equal(1, sound.index);
        Assert.True(Host.Click("Settings/Music"));
        Assert.False(audio.canPlayMusic);
        Assert.Equal(0, music.index);
        Assert.Equal(0, PlayerPrefs.GetInt("_can_play_music", 1));
        // Three clicks on Sound leave it off, as one click would.
        for (int i = 0; i < 3; i++) Host.Click("Settings/Sound");
        Assert.False(audio.canPlaySound);
        Assert.Equal(0, sound.index);
        Assert.Equal(0, PlayerPrefs.GetInt("_can_play_sound", 1));
        // After the settings object is destroyed and a frame passes, the prefs file is expected on
        // disk.
        Object.Destroy(Host.Find("Settings"));
        Host.Frame();
        Assert.True(File.Exists(PlayerPrefs.FilePath));
    }

    [Fact]
    public void SineColor_SwingsBetweenColoursOverPeriod()
    {
        Image img = null;
        Host.Build(() =>
        {
            var go = UI("Glow", null, typeof(Image));
            img = go.GetComponent<Image>();
            var sine = go.AddComponent<UISineColor>();
            sine.period = 1; sine.currentColor = Color.white; sine.targetColor = Color.red;
        });
        // With period 1, a quarter period reaches the peak, which shows targetColor, red.
        Host.Wait(0.25f);
        Assert.True(img.color.g < 0.05f && img.color.r > 0.95f, "peak shows targetColor");
        // Three quarters of the period in, the trough shows currentColor, white.
        Host.Wait(0.5f);
        Assert.True(img.color.g > 0.95f, "trough shows currentColor");
    }

    [Fact]
    public void SliderPin_FollowsFillEdgeByDirection()
    {
        Slider slider = null; Transform pin = null;
        Host.Build(() =>
        {
            var go = UI("Slider", null, typeof(Slider));
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 20);
            go.transform.position = new Vector3(540, 900, 0);
            slider = go.GetComponent<Slider>();
            slider.fillRect = UI("Fill", go.transform, typeof(Image)).GetComponent<RectTransform>();
            slider.value = 0.75f;
            pin = UI("Pin", go.transform).transform;
            pin.position = new Vector3(0, 500, 0);
            pin.gameObject.AddComponent<UISliderPin>().slider = slider;
        });
        Host.Frame();
        // The slider is 400 wide at x 540, so its left edge is at 340 and a 0.75 fill ends at 340
        // + 300 = 640. The pin keeps its own y of 500.
        Near(new Vector3(640, 500, 0), pin.position);
        slider.direction = Slider.Direction.TopToBottom;
        Host.Frame();
        // From top to bottom over a height of 20 centred at 900, the fill edge is 910 - 15 = 895,
        // and x stays at 640.
        Near(new Vector3(640, 895, 0), pin.position);
    }

    [Fact]
    public void TextTimer_CountsDownShowsTimeAndFinishes()
    {
        UITextTimer timer = null; Text text = null;
        int done = 0;
        Host.Build(() =>
        {
            var go = UI("Timer", null, typeof(Text));
            text = go.GetComponent<Text>();
            timer = go.AddComponent<UITextTimer>();
            timer.activeAtStart = true; timer.targetTimer = 2; timer.timerTag = "t1";
        });
        timer.finishEvents.AddListener(() => done++);
        Host.Frame();
        // One frame into a 2-second countdown the display already reads one second.
        Assert.Equal("00:00:01", text.text);
        Assert.Same(timer, UITextTimer.Find(Host.Find("Timer"), "t1"));
        Host.Wait(2.1f);
        Assert.Equal(1, done);
        // When the timer finishes it raises its event once, pauses and reports a percentage of 1.
        Assert.True(timer.isPause);
        Assert.Equal(1f, timer.getPercentage());
        // A finish text given to StartTimer replaces the time when the countdown ends.
        timer.StartTimer(0.5f, "Time up");
        Host.Wait(0.6f);
        Assert.Equal("Time up", text.text);
        timer.timeType = UITextTimer.TIMER_TYPE.TIMER_MINUTE;
        timer.StartTimer(3725);
        Host.Frame();
        // TIMER_MINUTE shows two fields: 3725 seconds reads "01:02", which fits hours and minutes.
        Assert.Equal("01:02", text.text);
        // StopTimer(true) raises the finish event at once, the third in all, and the stopped timer
        // raises no more.
        timer.StopTimer(true);
        Assert.Equal(3, done);
        Host.Wait(1);
        Assert.Equal(3, done);
    }

    [Fact]
    public void TextType_TypesOutSkipsAndCompletes()
    {
        var label = UI("Label", null, typeof(Text)).GetComponent<Text>();
        label.text = "old";
        int done = 0;
        // TypeText clears the old text at once and adds one character every 0.1 seconds.
        label.TypeText("Hello", 0.1f, () => done++);
        Assert.Equal("", label.text);
        Assert.True(label.IsSkipable());
        Host.Wait(0.25f);
        // At 0.25 seconds two characters have been typed.
        Assert.Equal("He", label.text);
        Host.Wait(0.5f);
        Assert.Equal("Hello", label.text);
        // After 0.75 seconds all five characters are shown, the callback has run once and nothing
        // is left to skip.
        Assert.Equal(1, done);
        Assert.False(label.IsSkipable());
        label.TypeText("World!", 1f);
        Host.Frame();
        Assert.Equal("", label.text);
        // Skipping shows the full text at once. This call was given no callback, so the count
        // stays at 1.
        label.SkipTypeText();
        Assert.Equal("World!", label.text);
        Assert.False(label.IsSkipable());
        Host.Wait(0.5f);
        Assert.Equal(1, done);
    }
}
