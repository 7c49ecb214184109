// Scene content of "Game" (build index 0): managers, board, and the eight window prefabs of UIManager.
using System;
using LinkSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Hierarchy (windows are copies of the inactive templates under "Templates", made by UIManager):
/// GameManager · EventSystem · Canvas (Canvas, UIManager) / Board (BoardManager) / Path, Tiles,
/// BlockedMask · Canvas/Debug/ButtonReset|ButtonRedPacket|ButtonHammer · Canvas/UITopState(Clone),
/// Canvas/UIGameHome(Clone), ... · Templates (inactive).
/// </summary>
public static class GameScene
{
    /// <summary>Board area: 1000x1100 around the screen point (540, 950).</summary>
    public static readonly Vector2 BoardCenter = new Vector2(0, -10);
    /// <summary>
    /// Half of this size, negated, gives the lower-left corner that BuildBoard uses: (1000, 1100) /
    /// -2 = (-500, -550).
    /// </summary>
    public static readonly Vector2 BoardSize = new Vector2(1000, 1100);

    /// <summary>
    /// Builds the Game scene: GameManager and EventSystem first, then the canvas holding UIManager,
    /// the board and the debug buttons, and last the eight window templates handed to UIManager.
    /// The debug buttons capture gameManager and board, so both must exist before those buttons are
    /// made.
    /// </summary>
    public static void Build()
    {
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("EventSystem", typeof(EventSystem));

        var canvas = Node("Canvas", null, 540, 960, 1080, 1920);
        canvas.AddComponent<Canvas>();
        var uiManager = canvas.AddComponent<UIManager>();
        var templates = Holder("Templates");

        var board = BuildBoard(canvas.transform, templates);

        var debug = Node("Debug", canvas.transform, 0, 0, 0, 0).transform;
        // ResetGame is passed as a method group; the item buttons need lambdas because AddGameItem
        // takes the item type.
        Btn("ButtonReset", debug, -460, -760, 140, 80, "重置", gameManager.ResetGame);
        Btn("ButtonRedPacket", debug, 460, -760, 140, 80, "红包", () => board.AddGameItem(ChessItemType.RedPacket));
        Btn("ButtonHammer", debug, 460, -660, 140, 80, "锤子", () => board.AddGameItem(ChessItemType.Hammer));

        // Each entry is the inactive template root returned by its builder; the builders only
        // create and wire objects and never activate them.
        uiManager.mPrefabList = new GameObject[]
        {
            TopState(templates),
            Home(templates),
            GameMain(templates),
            Result(templates),
            Pause(templates),
            Settings(templates),
            Tasks(templates),
            Daily(templates),
        };
    }

    /// <summary>
    /// Lays out the board node with three children in the sibling order Path, Tiles, BlockedMask,
    /// so later ones draw above earlier ones. It then wires the line and circle templates, the tile
    /// template and the skin package into the components.
    /// </summary>
    static BoardManager BuildBoard(Transform canvas, Transform templates)
    {
        var go = Node("Board", canvas, BoardCenter.x, BoardCenter.y, BoardSize.x, BoardSize.y);
        var board = go.AddComponent<BoardManager>();

        // Tiles and path points are placed from the board's lower-left corner; the path's rect stays the screen.
        var corner = BoardSize / -2;
        // Path lines sit under the tiles, so a drawn hint never covers a tile's tap area.
        var path = Node("Path", go.transform, corner.x, corner.y, 1080, 1920).AddComponent<PathDrawer>();
        // The pivot is moved so the node's localPosition lands on the board corner while its
        // 1080x1920 rect still spans the canvas-sized area. For x, 0.5 + (-500 / 1080) ≈ 0.037, so
        // the rect reaches about 40 units left of the corner and 1040 units to its right.
        path.GetComponent<RectTransform>().pivot = new Vector2(0.5f + corner.x / 1080, 0.5f + corner.y / 1920);
        var line = Img("Line", templates, 0, 0, 100, 48, new Color(1, 0.85f, 0.2f, 1), "line");
        line.gameObject.SetActive(false);
        // With the pivot at the left middle, a line copy's position is its start point, and its
        // width runs one way from there.
        line.rectTransform.pivot = new Vector2(0, 0.5f);
        path.linePrefab = line.transform;
        var circle = Img("Circle", templates, 0, 0, 60, 60, new Color(1, 0.85f, 0.2f, 1), "circle");
        circle.gameObject.SetActive(false);
        path.circlePrefab = circle.transform;

        // Tiles is 0x0 and adds no area of its own; only its position at the corner matters to its
        // children.
        board.boardRoot = Node("Tiles", go.transform, corner.x, corner.y, 0, 0).transform;
        // BlockedMask is a transparent image the size of the canvas; it is made after Tiles, so it
        // lies above them, and it is stored as its GameObject.
        board.blockedMask = Img("BlockedMask", go.transform, 0, 0, 1080, 1920, Clear).gameObject;
        board.cellPrefab = Tile(templates).transform;

        // The skin package is made in code, with three atlases of LinkBoard.MatchIdMax sprites
        // each and two background sprites.
        var skins = ScriptableObject.CreateInstance<SpritePackageCfg>();
        skins.atlasArr = new[] { Skin("skin_fruit"), Skin("skin_animal"), Skin("skin_gem") };
        skins.backgrounds = new[] { Blank("bg_0"), Blank("bg_1") };
        board.gameResData = skins;
        return board;
    }

    /// <summary>A skin atlas of blank sprites named by match id "0".."27".</summary>
    static SpriteAtlas Skin(string name)
    {
        // The sprite at index i is named i.ToString(); for example, index 5 gets "5" in every
        // atlas.
        var sprites = new Sprite[LinkBoard.MatchIdMax];
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = Blank(i.ToString());
        }
        return SpriteAtlas.Create(name, sprites);
    }

    /// <summary>Tile prefab: Chess + Image + Button; Root/Icon (atlas sprite), Root/Item (0 red packet, 1 hammer), SelectLight.</summary>
    static GameObject Tile(Transform templates)
    {
        // Chess is added before Button, so the click listener can point at chess.OnSelectCell.
        var go = Template("Tile", templates, 120, 120);
        go.AddComponent<Image>().sprite = Blank("tile");
        var chess = go.AddComponent<Chess>();
        go.AddComponent<Button>().onClick.AddListener(chess.OnSelectCell);
        // Icon and Item sit under Root while SelectLight is Root's sibling, so moving or scaling
        // Root leaves the highlight in place.
        chess.root = Node("Root", go.transform, 0, 0, 110, 110).transform;
        chess.iconImage = Img("Icon", chess.root, 0, 0, 100, 100, Color.white);
        chess.iconItem = Frames(Img("Item", chess.root, 0, 0, 100, 100, Color.white).gameObject, "redpacket", "hammer");
        // The highlight is 116x116, six units larger than the 110 root, and it starts hidden.
        chess.selectLight = Img("SelectLight", go.transform, 0, 0, 116, 116, new Color(1, 1, 0, 0.4f), "select").transform;
        chess.selectLight.gameObject.SetActive(false);
        return go;
    }

    static GameObject TopState(Transform templates)
    {
        var go = Template("UITopState", templates, 1080, 1920);
        var top = go.AddComponent<UITopState>();
        // The 140-tall bar centred at y 880 has its top edge at 950, 10 below the canvas top.
        var bar = Img("TopBar", go.transform, 0, 880, 1080, 140, new Color(0.2f, 0.3f, 0.5f, 1)).transform;
        // A null label gives no Text child; Frames then replaces the button sprite with frame 0,
        // icon_setting, on the same Image.
        var setting = Btn("ButtonSetting", bar, 440, 0, 120, 120, null, () => top.OnButtonDown("pauseOrOpenSetting"));
        top.buttonSetting = Frames(setting.gameObject, "icon_setting", "icon_pause");
        Img("GoldIcon", bar, -460, 0, 80, 80, Color.white, "icon_gold");
        var gold = Txt("Gold", bar, -320, 0, 180, 80, "0");
        // Both components sit on the Gold Text itself: the roll's textLabel is that Text, and
        // UIGoldBar of type Gold holds the roll.
        var roll = gold.gameObject.AddComponent<UIRollNumber>();
        roll.textLabel = gold;
        var goldBar = gold.gameObject.AddComponent<UIGoldBar>();
        goldBar.type = UIGoldBar.Type.Gold;
        goldBar.rollNumber = roll;
        // The banner group is built hidden and handed to UITopState as bottomGroup.
        var bottom = Img("BottomGroup", go.transform, 0, -900, 1080, 100, new Color(0.2f, 0.3f, 0.5f, 1), "banner");
        Txt("Text", bottom.transform, 0, 0, 600, 80, "banner");
        bottom.gameObject.SetActive(false);
        top.bottomGroup = bottom.gameObject;
        return go;
    }

    static GameObject Home(Transform templates)
    {
        var go = Template("UIGameHome", templates, 1080, 1920);
        var home = go.AddComponent<UIGameHome>();
        Txt("Title", go.transform, 0, 500, 800, 160, "连连看");
        Btn("ButtonStart", go.transform, 0, 0, 420, 150, "开始游戏", () => home.OnButtonDown("start"));
        Btn("ButtonTasks", go.transform, -250, -250, 240, 130, "任务", () => home.OnButtonDown("tasks"));
        Btn("ButtonDaily", go.transform, 250, -250, 240, 130, "签到", () => home.OnButtonDown("daily"));
        Btn("ButtonEdit", go.transform, 0, -460, 300, 110, "关卡编辑", () => home.OnButtonDown("edit"));
        return go;
    }

    static GameObject GameMain(Transform templates)
    {
        var go = Template("UIGameMain", templates, 1080, 1920);
        var main = go.AddComponent<UIGameMain>();
        main.levelText = Txt("LevelText", go.transform, 0, 720, 400, 80, "关卡1");
        Img("ProgressBg", go.transform, 0, 640, 800, 40, Grey, "bar_bg");
        // The fill has the same rect as ProgressBg and is made after it, so it draws on top.
        main.levelProgressBar = Img("ProgressFill", go.transform, 0, 640, 800, 40, Green, "bar_fill");
        main.goldIcon = Img("GoldIcon", go.transform, 430, 640, 70, 70, Color.white, "icon_star").transform;

        // The single Star child is created inactive before BhvEasyPool is added to StarPool.
        var pool = Node("StarPool", go.transform, 0, 0, 0, 0);
        Img("Star", pool.transform, 0, 0, 60, 60, Color.white, "icon_star").gameObject.SetActive(false);
        main.starPool = pool.AddComponent<BhvEasyPool>();

        // Children are named by item, since Name mode reports the clicked child's name.
        var items = Node("Items", go.transform, 0, -760, 500, 140);
        ItemButton(items.transform, "shuffle", -150, "重排");
        ItemButton(items.transform, "skin", 150, "换肤");
        // The group is added only after both item buttons exist under Items, and main.OnUseItem is
        // its listener.
        main.buttonGroup = items.AddComponent<UIButtonGroup>();
        main.buttonGroup.mode = UIButtonGroup.Mode.Name;
        main.buttonGroup.OnButtonDown.AddListener(main.OnUseItem);
        return go;
    }

    /// <summary>Item button: the count Text comes first (GetComponentInChildren), then the label and bg/free.</summary>
    static void ItemButton(Transform parent, string name, float x, string label)
    {
        // The sprite name is "item_" plus the key, for example "item_shuffle"; the count sits at
        // the upper right (60, 40) and the free badge at the upper left (-60, 40).
        var image = Img(name, parent, x, 0, 200, 130, Color.white, "item_" + name);
        image.gameObject.AddComponent<Button>();
        Txt("Count", image.transform, 60, 40, 70, 50, "0");
        Txt("Label", image.transform, 0, -35, 180, 50, label);
        // bg is a 0x0 node that only groups the free badge.
        var bg = Node("bg", image.transform, 0, 0, 0, 0).transform;
        Img("free", bg, -60, 40, 80, 50, Green, "free");
    }

    static GameObject Result(Transform templates)
    {
        var go = Template("UIGameResult", templates, 1080, 1920);
        var result = go.AddComponent<UIGameResult>();
        // Popup returns the Content panel, so the buttons below are placed from the panel centre
        // rather than the screen centre.
        var content = Popup(go, 800, 700, "恭喜过关");
        Btn("ButtonNext", content, 0, 0, 360, 130, "下一关", () => result.OnButtonDown("next"));
        Btn("ButtonHome", content, 0, -180, 360, 130, "返回首页", () => result.OnButtonDown("home"));
        return go;
    }

    static GameObject Pause(Transform templates)
    {
        var go = Template("UIGamePause", templates, 1080, 1920);
        var pause = go.AddComponent<UIGamePause>();
        var content = Popup(go, 800, 900, "暂停");
        // At (330, 380) the close button sits in the top-right of the 800x900 panel, whose edges
        // are at ±400 and ±450.
        Btn("ButtonClose", content, 330, 380, 100, 100, "X", () => pause.OnButtonDown("close"));
        // Colors gets Green then Grey, so index 0 is green and index 1 is grey for each toggle.
        pause.buttonMusic = Colors(Btn("ButtonMusic", content, -150, 170, 240, 130, "音乐", () => pause.OnSettingsToggle("music")).gameObject, Green, Grey);
        pause.buttonSound = Colors(Btn("ButtonSound", content, 150, 170, 240, 130, "音效", () => pause.OnSettingsToggle("sound")).gameObject, Green, Grey);
        Btn("ButtonReplay", content, 0, -40, 360, 130, "重新开始", () => pause.OnButtonDown("replay"));
        Btn("ButtonHome", content, 0, -220, 360, 130, "返回首页", () => pause.OnButtonDown("home"));
        return go;
    }

    static GameObject Settings(Transform templates)
    {
        var go = Template("UIGameSettings", templates, 1080, 1920);
        var settings = go.AddComponent<UIGameSettings>();
        var content = Popup(go, 800, 900, "设置");
        // Unlike the pause window, this close button calls Close directly instead of going through
        // OnButtonDown.
        Btn("ButtonClose", content, 330, 380, 100, 100, "X", settings.Close);
        settings.buttonMusic = Colors(Btn("ButtonMusic", content, -150, 170, 240, 130, "音乐", () => settings.OnSettingsToggle("music")).gameObject, Green, Grey);
        settings.buttonSound = Colors(Btn("ButtonSound", content, 150, 170, 240, 130, "音效", () => settings.OnSettingsToggle("sound")).gameObject, Green, Grey);
        // The privacy and terms buttons go through OnSettingsToggle with their own keys, the same
        // way as music and sound.
        Btn("ButtonPrivacy", content, 0, -20, 360, 110, "隐私政策", () => settings.OnSettingsToggle("privacy_policy"));
        Btn("ButtonTerms", content, 0, -160, 360, 110, "用户协议", () => settings.OnSettingsToggle("terms_of_service"));
        Txt("Version", content, 0, -340, 600, 60, "版本号：");
        return go;
    }

    static GameObject Tasks(Transform templates)
    {
        var go = Template("UIGameTasks", templates, 1080, 1920);
        var tasks = go.AddComponent<UIGameTasks>();
        var content = Popup(go, 960, 1300, "任务");
        Btn("ButtonClose", content, 410, 580, 100, 100, "X", tasks.Close);
        // Five rows step down by 210 from y 420: row 1 sits at 420 and row 5 at 420 - 4 * 210 =
        // -420.
        for (int i = 1; i <= 5; i++)
        {
            var task = Img("Task" + i, content, 0, 420 - (i - 1) * 210, 900, 190, Color.white, "task_bg").transform;
            Txt("TaskText", task, -150, 45, 560, 60, "");
            var bar = Node("ProgressBar", task, -150, -40, 500, 40).transform;
            Img("Background", bar, 0, 0, 500, 40, Grey, "bar_bg");
            // With a left-middle pivot at x -250, the fill starts at the left edge of the 500-wide
            // bar, which spans -250..250, and it has zero width.
            var fill = Img("Foreground", bar, -250, 0, 0, 36, Green, "bar_fill");
            fill.rectTransform.pivot = new Vector2(0, 0.5f);
            Txt("Text", bar, 0, 0, 500, 40, "0/0");
            // No click handler is attached; the frames run btn_go, btn_reward, btn_done, and the
            // first one is shown.
            var button = Btn("Button", task, 320, 0, 200, 100, "去完成", null);
            Frames(button.gameObject, "btn_go", "btn_reward", "btn_done");
        }
        return go;
    }

    static GameObject Daily(Transform templates)
    {
        var go = Template("UIGameDailySigned", templates, 1080, 1920);
        var daily = go.AddComponent<UIGameDailySigned>();
        var content = Popup(go, 960, 1100, "每日签到");
        Btn("ButtonClose", content, 410, 480, 100, 100, "X", daily.Close);
        daily.signedInDaysText = Txt("SignedDays", content, 0, 380, 600, 60, "");
        for (int i = 1; i <= 7; i++)
        {
            // type is declared inside the loop, so each lambda captures its own string; capturing
            // i instead would give every button the loop's final value, 8.
            string type = "day" + i;
            // Days 1 to 4 form the top row at x -330, -110, 110, 330 and y 200; days 5 to 7 form
            // the second row at x -220, 0, 220 and y -20.
            float x = i <= 4 ? -330 + (i - 1) * 220 : -220 + (i - 5) * 220;
            float y = i <= 4 ? 200 : -20;
            var day = Btn("Day" + i, content, x, y, 190, 190, "第" + i + "天", () => daily.OnButtonDown(type));
            // Each day carries a hidden green mark near its lower-right corner.
            Img("ImageGreenMark", day.transform, 55, -55, 60, 60, Green, "mark").gameObject.SetActive(false);
        }
        var signin = Img("ButtonSignin", content, 0, -300, 360, 130, Color.white, "btn_signin").gameObject;
        // Button, Frames and BhvSine all share the sign-in object, with btn_signin as frame 0.
        signin.AddComponent<Button>().onClick.AddListener(daily.markSignedToday);
        Frames(signin, "btn_signin", "btn_signed");
        var sine = signin.AddComponent<BhvSine>();
        sine.movement = BhvSine.Movement.scale;
        sine.period = 1;
        // _magnitude is set through reflection, which searches base classes too and throws
        // MissingFieldException if no class declares it.
        Set(sine, "_magnitude", 0.05f);
        Txt("ButtonText", signin.transform, 0, 0, 340, 110, "点击签到");
        return go;
    }
}
