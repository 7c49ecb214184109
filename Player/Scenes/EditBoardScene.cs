// Scene content of "EditBoard" (build index 1): the level editor (UIEditMain) and its board painter (BoardDrawer).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Hierarchy: EventSystem · Canvas/EditMain (UIEditMain) with BoardField, CommandField, PairsField,
/// ButtonBoard, ButtonCommand, ButtonCopyAll, ButtonPasteAll, ButtonPlay, CommandPanel (inactive),
/// BoardEdit (BoardDrawer, inactive until "board") · Templates (inactive: BoardCell).
/// </summary>
public static class EditBoardScene
{
    /// <summary>Painter grid area: 1000x1000 around the screen point (540, 1110).</summary>
    public static readonly Vector2 ContentCenter = new Vector2(0, 150);

    /// <summary>
    /// Builds the editor top-down and assigns every UIEditMain field here directly: boardField,
    /// commandField, pairsField, buttonTryPlay, rootCommandEdit and rootBoardEdit. The Templates
    /// holder is made first, so the BoardCell template built later by Drawer already has its
    /// inactive parent. Each main button routes to OnButtonDown with its own command string.
    /// </summary>
    public static void Build()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        var canvas = Node("Canvas", null, 540, 960, 1080, 1920);
        canvas.AddComponent<Canvas>();
        Img("Background", canvas.transform, 0, 0, 1080, 1920, new Color(0.25f, 0.25f, 0.3f, 1));
        var templates = Holder("Templates");

        // EditMain is a 0x0 node at the canvas centre, so its children's positions read as canvas
        // coordinates; for example, the 100-tall title at y 860 has its top edge at 910, 50 below
        // the canvas top at 960.
        var main = Node("EditMain", canvas.transform, 0, 0, 0, 0);
        var edit = main.AddComponent<UIEditMain>();
        var t = main.transform;
        Txt("Title", t, 0, 860, 800, 100, "关卡编辑");
        Txt("BoardLabel", t, -420, 700, 180, 90, "棋盘");
        edit.boardField = Field("BoardField", t, 90, 700, 800, 90);
        Txt("CommandLabel", t, -420, 580, 180, 90, "命令");
        edit.commandField = Field("CommandField", t, 90, 580, 800, 90);
        Txt("PairsLabel", t, -420, 460, 180, 90, "对数");
        edit.pairsField = Field("PairsField", t, 90, 460, 800, 90);

        Btn("ButtonBoard", t, -320, 300, 280, 110, "画板", () => edit.OnButtonDown("board"));
        Btn("ButtonCommand", t, 0, 300, 280, 110, "命令说明", () => edit.OnButtonDown("command"));
        Btn("ButtonCopyAll", t, 320, 300, 280, 110, "复制全部", () => edit.OnButtonDown("copy_all"));
        Btn("ButtonPasteAll", t, -320, 150, 280, 110, "粘贴全部", () => edit.OnButtonDown("paste_all"));
        // Only the play button's GameObject is kept on UIEditMain; the other buttons are reached
        // only through their click lambdas.
        edit.buttonTryPlay = Btn("ButtonPlay", t, 320, 150, 280, 110, "试玩", () => edit.OnButtonDown("play")).gameObject;

        // The help panel gets its text before it is hidden, so it starts closed with its content
        // already in place.
        var commands = Img("CommandPanel", t, 0, -400, 1000, 700, Panel, "panel");
        Txt("Text", commands.transform, 0, 0, 940, 640,
            "up/down/left/right[,n] · move,x,y · align,x,y · rotate,deg · mirror · flip · " +
            "keep,n · wait,n · restart · random,a,b · 例: up;down;wait,3;align,3");
        commands.gameObject.SetActive(false);
        edit.rootCommandEdit = commands.gameObject;

        // Drawer returns the painter already deactivated, so the editor opens with only the fields
        // and buttons showing.
        edit.rootBoardEdit = Drawer(t, templates).gameObject;
    }

    /// <summary>
    /// Builds the full-screen painter panel over EditMain, starting from a 4x4 grid. The width and
    /// height fields report typed values through onEndEdit, while the +/- buttons send width_ and
    /// height_ commands. The tool buttons pass 1 to paint and 0 to erase, and the shape buttons
    /// pass 0 to 3 in the order dot, square, cross, all.
    /// </summary>
    static BoardDrawer Drawer(Transform parent, Transform templates)
    {
        var panel = Img("BoardEdit", parent, 0, 0, 1080, 1920, new Color(0.1f, 0.1f, 0.12f, 1));
        var drawer = panel.gameObject.AddComponent<BoardDrawer>();
        var t = panel.transform;
        drawer.row = 4;
        drawer.col = 4;
        // boardContent is a 1000x1000 square centred at ContentCenter, 150 units above the panel
        // centre.
        drawer.boardContent = Img("BoardContent", t, ContentCenter.x, ContentCenter.y, 1000, 1000, new Color(0.05f, 0.05f, 0.05f, 1)).transform;
        drawer.blockInfoText = Txt("Info", t, 0, 720, 900, 60, "");

        // The cell template is 100x100 with an 80x80 image inside, leaving a 10-unit border on
        // each side.
        var cell = Template("BoardCell", templates, 100, 100);
        Img("Image", cell.transform, 0, 0, 80, 80, new Color(0.14f, 0.14f, 0.14f, 1), "cell");
        drawer.boardCellPrefab = cell.transform;

        Btn("width_sub", t, -420, -450, 100, 90, "-", () => drawer.OnButtonDown("width_sub"));
        Field("width", t, -300, -450, 120, 90, drawer.OnEditBoardWidth);
        Btn("width_add", t, -180, -450, 100, 90, "+", () => drawer.OnButtonDown("width_add"));
        Btn("height_sub", t, 180, -450, 100, 90, "-", () => drawer.OnButtonDown("height_sub"));
        Field("height", t, 300, -450, 120, 90, drawer.OnEditBoardHeight);
        Btn("height_add", t, 420, -450, 100, 90, "+", () => drawer.OnButtonDown("height_add"));

        Btn("ToolFill", t, -390, -570, 240, 90, "画方块", () => drawer.SetDrawTool(1));
        Btn("ToolErase", t, -130, -570, 240, 90, "擦除", () => drawer.SetDrawTool(0));
        Btn("ShapeDot", t, -390, -690, 240, 90, "单格", () => drawer.SetDrawShape(0));
        Btn("ShapeSquare", t, -130, -690, 240, 90, "方块", () => drawer.SetDrawShape(1));
        Btn("ShapeCross", t, 130, -690, 240, 90, "十字", () => drawer.SetDrawShape(2));
        Btn("ShapeAll", t, 390, -690, 240, 90, "全部", () => drawer.SetDrawShape(3));

        Btn("ButtonSave", t, -390, -820, 240, 100, "保存", () => drawer.OnButtonDown("save"));
        Btn("ButtonCopy", t, -130, -820, 240, 100, "复制", () => drawer.OnButtonDown("copy"));
        Btn("ButtonPaste", t, 130, -820, 240, 100, "粘贴", () => drawer.OnButtonDown("paste"));
        Btn("ButtonClose", t, 390, -820, 240, 100, "关闭", () => drawer.OnButtonDown("close"));

        // The panel is hidden only after all its children exist; the children stay active
        // themselves and show as soon as the panel is activated.
        panel.gameObject.SetActive(false);
        return drawer;
    }
}
