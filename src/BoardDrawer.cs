/*
 * Edits a grid of on/off cells for a level board and converts it to and from text of the form
 * "RxC:digits", where R is the cell count along x (2 to 10 from the controls) and C the count
 * along y (2 to 16). SetBoardSize rebuilds and lays out the cell objects, LoadBoardData parses
 * text into slotList, and SaveBoardData writes it back in the same order. Each frame, Update turns
 * a held mouse button into a grid cell and paints through SetOneBlock, which marks the board dirty
 * so RefreshBoardState recounts and updates the text once at the end of that frame. slotList,
 * cacheChildrenCell and row/col must stay in step, and SetBoardSize is the one place that resizes
 * them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BoardDrawer : MonoBehaviour
{
    /// <summary>
    /// Cell values indexed [x][y], 0 for empty and 1 for a block; after SetBoardSize the outer
    /// length is row and each inner length is col.
    /// </summary>
    public int[][] slotList = new int[0][];

    public int row;
    public int col;
    /// <summary>
    /// Cell objects keyed by the two indices joined with 'x', e.g. "3x5" for slotList[3][5].
    /// </summary>
    public Dictionary<string, Transform> cacheChildrenCell = new Dictionary<string, Transform>();
    public Transform boardContent;
    public Text blockInfoText;
    private string _curBoardData = "";

    public Transform boardCellPrefab;
    /// <summary>
    /// Size of the board rect, read in Start; cell size and padding are derived from it.
    /// </summary>
    Vector2 boardSize;
    public float cellSize;
    /// <summary>
    /// Bottom-left corner of the board rect in its own local space, the base of every cell
    /// position.
    /// </summary>
    Vector2 boardOriginPos;
    /// <summary>
    /// Bottom-left corner of the centered grid: boardOriginPos plus half the leftover space on each
    /// axis.
    /// </summary>
    public Vector2 _leftMinPosition;

    /// <summary>
    /// Value painted by the left mouse button; the right button paints the other of 0 and 1.
    /// </summary>
    public int drawTool = 1;


    /// <summary>
    /// Set by SetOneBlock so Update refreshes the count and text once per frame rather than once
    /// per painted cell.
    /// </summary>
    private bool _updateFlag = false;

    public void SetDrawTool(int id)
    {
        drawTool = id;
    }

    public void SetDrawShape(int id)
    {
        drawShape = id;
    }

    void Awake()
    {
        // The canvas camera is needed in Update to map the mouse into board space.
        rootCanvas = GetComponentInParent<Canvas>();

        if (boardContent == null)
        {
            boardContent = this.transform;
        }
    }

    void Start()
    {
        // Start runs after OnEnable, so the first LoadBoardData lays cells out with a zero size;
        // this redoes the layout with the real rect, and resizing to the same dimensions keeps the
        // loaded values.
        boardSize = boardContent.GetComponent<RectTransform>().sizeDelta;
        boardOriginPos = boardContent.GetComponent<RectTransform>().rect.min;
        SetBoardSize(row, col);
    }

    void OnEnable()
    {
        LoadBoardData(UIEditMain.LastEditBoard);
    }

    public void LoadBoardData(string boardData)
    {
        _curBoardData = boardData;
        // Example: "3x2:101100" splits into "3x2" and the digits; text with no ':' is rejected
        // here.
        var boardArr = boardData.Split(':');
        if (boardArr.Length < 2)
        {
            blockInfoText.color = Color.red;
            blockInfoText.text = "解析失败，没有发现数据";
            return;
        }
        var rowColArr = boardArr[0].Split('x');
        var chessNumArr = boardArr[1].ToCharArray();
        int tmpRow = 0;
        int tmpCol = 0;
        // A failed parse leaves 0, which the check below rejects, as it does a negative size or one
        // past the 10 / 16 the buttons reach.
        int.TryParse(rowColArr[0], out tmpRow);
        if (rowColArr.Length > 1)
        {
            int.TryParse(rowColArr[1], out tmpCol);
        }

        if (tmpRow <= 0 || tmpCol <= 0 || tmpRow > 10 || tmpCol > 16)
        {
            blockInfoText.color = Color.red;
            blockInfoText.text = "粘贴的数据不合法，格式应为:2x2:010100100100....";
            return;
        }

        SetBoardSize(tmpRow, tmpCol);

        for (int i = 0; i < slotList.Length; i++)
        {
            for (int j = 0; j < slotList[i].Length; j++)
            {
                // Digits are read with y varying fastest: with col 2, slotList[1][0] takes digit
                // 1*2+0 = 2. Missing digits count as 0, and any character other than '0' counts as
                // 1.
                int chessIndex = i * slotList[i].Length + j;

                bool isZero = chessIndex >= chessNumArr.Length || chessNumArr[chessIndex] == '0';
                slotList[i][j] = isZero ? 0 : 1;
            }
        }
        RefreshBoardState();
    }

    public string SaveBoardData()
    {
        // Only an even number of blocks can be saved; otherwise the message is shown and "error"
        // is returned as the result.
        if (drawBlockCount % 2 == 1)
        {
            blockInfoText.color = Color.red;
            blockInfoText.text = "保存数据时，方块数量必须为偶数个";
            return "error";
        }

        // Writes digits in the order LoadBoardData reads them, so a saved board loads back the
        // same, e.g. a 2x2 board with only [0][1] set gives "2x2:0100".
        var str = "";
        for (int i = 0; i < slotList.Length; i++)
        {
            for (int j = 0; j < slotList[0].Length; j++)
            {
                str += slotList[i][j];
            }
        }
        return $"{row}x{col}:{str}";
    }

    public void RefreshBoardState()
    {
        // Recounts blocks from scratch and recolors every cell, dark for 0 and light otherwise,
        // matching the colors SetOneBlock uses.
        drawBlockCount = 0;
        for (int i = 0; i < slotList.Length; i++)
        {
            for (int j = 0; j < slotList[i].Length; j++)
            {
                var cellValue = slotList[i][j];
                if (cellValue != 0)
                {
                    drawBlockCount++;
                }

                var key = i + "x" + j;
                Transform child = null;
                cacheChildrenCell.TryGetValue(key, out child);
                if (child)
                {
                    var color = cellValue == 0 ? new Color(0.14f, 0.14f, 0.14f, 1) : new Color(0.7f, 0.7f, 0.7f, 1);
                    child.GetChild(0).GetComponent<Image>().color = color;
                }
            }
        }

        // Puts the current size back into the inputs named "width" and "height", so typed values
        // show after clamping.
        var allInputTf = this.GetComponentsInChildren<InputField>();
        foreach (var input in allInputTf)
        {
            switch (input.name)
            {
                case "width":
                    {
                        input.text = row.ToString();
                        break;
                    }
                case "height":
                    {
                        input.text = col.ToString();
                        break;
                    }
            }
        }

        blockInfoText.color = Color.white;
        blockInfoText.text = $"当前一共有{drawBlockCount}个方块";
    }

    public void OnButtonDown(string type)
    {
        AudioManager.Instance.Play("click");
        switch (type)
        {
            case "save":
                {
                    // Hands the saved text to the edit screen and raises the event that makes it
                    // redisplay and store the values.
                    UIEditMain.LastEditBoard = this.SaveBoardData();
                    TelbeNex.GlobalEvent.Dispatcher(TelbeNex.GlobalEvents.OnRefreshEditData);
                    break;
                }
            case "copy":
                {
                    GUIUtility.systemCopyBuffer = this.SaveBoardData();
                    break;
                }
            case "paste":
                {
                    this.LoadBoardData(GUIUtility.systemCopyBuffer);
                    break;
                }
            case "close":
                {
                    this.transform.gameObject.SetActive(false);
                    break;
                }
            case "width_add":
                {
                    // Size buttons clamp to 2..10 across and 2..16 down before rebuilding, so
                    // width_add on a 10-wide board leaves it at 10.
                    row++;
                    row = Mathf.Clamp(row, 2, 10);
                    this.SetBoardSize(row, col);
                    break;
                }
            case "width_sub":
                {
                    row--;
                    row = Mathf.Clamp(row, 2, 10);
                    this.SetBoardSize(row, col);
                    break;
                }
            case "height_add":
                {
                    col++;
                    col = Mathf.Clamp(col, 2, 16);
                    this.SetBoardSize(row, col);
                    break;
                }
            case "height_sub":
                {
                    col--;
                    col = Mathf.Clamp(col, 2, 16);
                    this.SetBoardSize(row, col);
                    break;
                }
        }
    }

    public void OnEditBoardHeight(string value)
    {
        int tmpResult = 0;
        // A non-numeric entry parses as 0 and is clamped up to 2.
        int.TryParse(value, out tmpResult);
        col = Mathf.Clamp(tmpResult, 2, 16);
        this.SetBoardSize(row, col);
    }

    public void OnEditBoardWidth(string value)
    {
        int tmpResult = 0;
        int.TryParse(value, out tmpResult);
        row = Mathf.Clamp(tmpResult, 2, 10);
        this.SetBoardSize(row, col);
    }

    void SetBoardSize(int row = 0, int col = 0)
    {
        this.row = row;
        this.col = col;
        var tmpX = boardSize.x;
        var tmpY = boardSize.y;
        this.boardSize = new Vector2(tmpX, tmpY);

        // Cells stay square: cellSize is the smaller of width/row and height/col, and the spare
        // space on the other axis is split evenly. Example: an 800x1000 board with row 4 and col 8
        // gives min(200, 125) = 125, x padding (800 - 500) / 2 = 150 and y padding 0.
        var cellSizeW = tmpX / this.row;
        var cellSizeH = tmpY / this.col;
        this.cellSize = Mathf.Min(cellSizeW, cellSizeH);
        var tmpPaddingX = (boardSize.x - cellSize * this.row) / 2;
        var tmpPaddingY = (boardSize.y - cellSize * this.col) / 2;
        _leftMinPosition = new Vector2(tmpPaddingX, tmpPaddingY) + boardOriginPos;

        // The cache is emptied before the loop, so every cell object is created anew and
        // registered under its key.
        cacheChildrenCell.Clear();
        boardContent.DestroyChildren();

        // Array.Resize keeps values where the old and new sizes overlap, so drawn cells survive a
        // resize; added rows start as null and the inner Resize creates them.
        Array.Resize(ref slotList, this.row);
        for (var i = 0; i < slotList.Length; i++)
        {
            Array.Resize(ref slotList[i], this.col);
            for (var j = 0; j < slotList[i].Length; j++)
            {
                var key = i + "x" + j;
                Transform child = null;
                if (cacheChildrenCell.ContainsKey(key))
                {
                    child = cacheChildrenCell[key];
                }
                if (!child)
                {
                    child = Instantiate(boardCellPrefab);
                    child.SetParent(boardContent);
                    cacheChildrenCell.Add(key, child.transform);
                }

                child.gameObject.SetActive(true);
                child.localScale = Vector3.one;
                child.name = key;
                child.GetComponent<RectTransform>().sizeDelta = Vector3.one * cellSize;
                child.transform.localPosition = GetLocalPos(i, j);
            }
        }

        RefreshBoardState();
    }

    Vector2 _halfCellSize;
    /// <summary>
    /// Center of cell (x, y), with x running right and y up from the grid's corner; with cellSize
    /// 100 and _leftMinPosition (0,0), cell (2,1) sits at (250,150).
    /// </summary>
    private Vector2 GetLocalPos(int x, int y)
    {
        _halfCellSize.x = 0.5f * cellSize;
        _halfCellSize.y = 0.5f * cellSize;
        Vector2 gridPos = new Vector2(x, y) * cellSize + _halfCellSize +
                                _leftMinPosition;
        return gridPos;
    }

    /// <summary>
    /// Inverse of GetLocalPos, but Update passes the point shifted another half cell down-left, so
    /// the net result is ceil((p - corner - cellSize) / cellSize). With cellSize 100 and p 250 past
    /// the corner: (250 - 100) / 100 = 1.5, rounded up to cell 2, the cell covering 200 to 300; an
    /// exact boundary falls to the lower cell.
    /// </summary>
    private Vector2Int ConvertToGridPos(Vector2 pos)
    {
        _halfCellSize.x = 0.5f * cellSize;
        _halfCellSize.y = 0.5f * cellSize;
        var tmpPosition = (pos - _leftMinPosition - _halfCellSize) / cellSize;
        return new Vector2Int(Mathf.CeilToInt(tmpPosition.x), Mathf.CeilToInt(tmpPosition.y));
    }

    Vector2 minusHalfCellSize = Vector2.zero;
    // Update is called once per frame
    void Update()
    {
        // Painting repeats every frame while a button is held, so dragging paints a stroke.
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            var slot = 0;
            if (Input.GetMouseButton(0))
            {
                slot = drawTool;
            }
            else
            {
                // (drawTool + 1) % 2 maps 1 to 0 and 0 to 1, so the right button erases while the
                // left one draws.
                slot = (drawTool + 1) % 2;
            }

            //计算step转化为坐标
            minusHalfCellSize.x = -0.5f * cellSize;
            minusHalfCellSize.y = -0.5f * cellSize;
            Vector2 localPosition = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                boardContent.GetComponent<RectTransform>(),
                Input.mousePosition,
                rootCanvas.worldCamera,
                out localPosition);

            var clickedCell = ConvertToGridPos(localPosition + minusHalfCellSize);

            // A shape is applied only when the pointer itself is on the board; SetOneBlock then
            // drops any part of the shape that falls off the edge.
            if (clickedCell.x >= 0 && clickedCell.y >= 0 && clickedCell.x < slotList.Length &&
                clickedCell.y < slotList[0].Length)
            {
                switch (drawShape)
                {
                    case 0:
                        {
                            this.SetOneBlock(clickedCell, slot);
                            break;
                        }
                    case 1:
                        {
                            // Offsets -1 and 0 on both axes: a 2x2 square with the pointer cell at
                            // its upper right.
                            for (int i = -1; i < 1; i++)
                            {
                                for (int j = -1; j < 1; j++)
                                {
                                    this.SetOneBlock(clickedCell + new Vector2Int(i, j), slot);
                                }
                            }
                            break;
                        }
                    case 2:
                        {
                            // A plus: the pointer cell and its four neighbors.
                            this.SetOneBlock(clickedCell + new Vector2Int(0, 0), slot);
                            this.SetOneBlock(clickedCell + new Vector2Int(0, 1), slot);
                            this.SetOneBlock(clickedCell + new Vector2Int(1, 0), slot);
                            this.SetOneBlock(clickedCell + new Vector2Int(0, -1), slot);
                            this.SetOneBlock(clickedCell + new Vector2Int(-1, 0), slot);
                            break;
                        }
                    case 3 :
                        {
                            // Fills or clears the whole board, wherever on it the pointer is.
                            for (int i = 0; i < slotList.Length; i++)
                            {
                                for (int j = 0; j < slotList[0].Length; j++)
                                {
                                    this.SetOneBlock(new Vector2Int(i, j), slot);
                                }
                            }
                            break;
                        }
                }
            }
        }
        
        if (_updateFlag)
        {
            _updateFlag = false;
            RefreshBoardState();
        }
    }

    public void SetOneBlock(Vector2Int pos, int slot)
    {
        // The y bound comes from the first row, which matches every row while all have length col.
        if (pos.x < 0 || pos.y < 0 || pos.x >= slotList.Length ||
            pos.y >= slotList[0].Length)
        {
            return;
        }

        var key = pos.x + "x" + pos.y;
        Transform child = null;
        cacheChildrenCell.TryGetValue(key, out child);
        // Writes only where a cell object exists, so the stored value and its color change
        // together.
        if (child)
        {
            slotList[pos.x][pos.y] = slot;
            var color = slot == 0 ? new Color(0.14f, 0.14f, 0.14f, 1) : new Color(0.7f, 0.7f, 0.7f, 1);
            child.GetChild(0).GetComponent<Image>().color = color;
            _updateFlag = true;
        }
    }

    public int drawShape = 0;
    public int drawBlockCount = 0;
    private Canvas rootCanvas;
}
