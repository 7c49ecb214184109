/*
 * Drives the UI of a link-matching puzzle board: it builds one cell object per entry of a
 * LinkBoard model, handles taps received through a global event, matches pairs, draws the
 * connecting path and refreshes the layout. OnSelectCell keeps at most one pending selection in
 * lastTouchCell. A successful match sets hasCurMatchCell, which lets the refresh coroutine run the
 * board's move commands while blockedMask covers the board for half a second. Each refresh stores
 * a matchable pair, and Update shows it as a hint after ConfigManager.ShowTipsPathCD seconds
 * without a match or refresh. InitBoardData must run before taps, because it creates the cells and
 * binds them to the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LinkSystem;
using UnityEngine;
using VelbeTec;


/// <summary>
/// Order -1 runs this script's Awake ahead of default-order scripts, so Instance is set before they
/// read it.
/// </summary>
[DefaultExecutionOrder(-1)]
public class BoardManager : MonoBehaviour
{
	public static BoardManager Instance;
	PathDrawer pathDrawer;
	public Transform cellPrefab;
	public Transform boardRoot;

	[HideInInspector]
	public UnityEngine.U2D.SpriteAtlas curSpriteAtlas;
	public SpritePackageCfg gameResData;

	[HideInInspector]
	public Chess lastTouchCell;
	public GameObject blockedMask;
	public int matchedCount;

	public LinkBoard board = new LinkBoard();
	/// <summary>
	/// Fraction of cells cleared; Math.Max(1, ...) avoids dividing by zero before Init. Example: 10
	/// of 40 left gives 1 - 10/40 = 0.75.
	/// </summary>
	public float LevelProgress => 1f - board.curCellCount / (float)Math.Max(1, board.cellMaxCount);
	void Awake()
	{
		pathDrawer = GetComponentInChildren<PathDrawer>();
		Instance = this;
		blockedMask.SetActive(false);
		// Picks a random skin at startup, so gameResData must already be assigned in the
		// Inspector.
		SetAllBlockSkin(false);
	}

	public void AddGameItem(ChessItemType itemType)
	{
		board.AddItemRandomOnBoard(itemType);
	}
	/// <param name="skinId">=-1:随机皮肤</param>
	public void SetAllBlockSkin(bool useFlipAnimation = false, int skinId = -1)
	{
		if (skinId == -1)//随机皮肤
		{
			// Works on a copy so that removing the current atlas leaves the config's own array
			// unchanged.
			List<UnityEngine.U2D.SpriteAtlas> spriteAtlasArr = new List<UnityEngine.U2D.SpriteAtlas>(gameResData.atlasArr);
			spriteAtlasArr.Remove(curSpriteAtlas);//不是上一次的皮肤
			curSpriteAtlas = VelbeTec.MyRandom.List(spriteAtlasArr);
		}
		else
		{
			curSpriteAtlas = gameResData.GetSpriteAtlas(skinId);
		}

		// Only the flip flag is sent, so receivers must read the new atlas from curSpriteAtlas.
		TelbeNex.GlobalEvent.Dispatcher(TelbeNex.GlobalEvents.RefreshChessSkin, useFlipAnimation);
	}
	[EditorButton]
	void TestShuffle()
	{
		board.ShuffleData();
		RefreshBoard();
	}


	[EditorButton]
	void TestAddItem()
	{
		board.AddItemRandomOnBoard(ChessItemType.RedPacket);
	}

	void OnEnable()
	{
		TelbeNex.GlobalEvent.Addlistener<Chess>(TelbeNex.GlobalEvents.SelectBlockCell, OnSelectCell);
		TelbeNex.GlobalEvent.Addlistener<string>(TelbeNex.GlobalEvents.OnUseItem, OnUseItem);
	}
	void OnDisable()
	{
		TelbeNex.GlobalEvent.Removelistener<Chess>(TelbeNex.GlobalEvents.SelectBlockCell, OnSelectCell);
		TelbeNex.GlobalEvent.Removelistener<string>(TelbeNex.GlobalEvents.OnUseItem, OnUseItem);
	}

	public void OnUseItem(string itemName)
	{
		// Item names are compared as literal strings; any other name is ignored.
		switch (itemName)
		{
			case "shuffle":
				board.ShuffleData();
				RefreshBoard();
				break;
			case "skin":
				SetAllBlockSkin(true);
				break;
		}
	}
	/// <summary>
	/// 实例化棋盘 刷新棋盘UI
	/// </summary>
	/// <param name="idPairsCount">随机多少种类型的图片</param>
	public void InitBoardData(string boardData, string commandList, int idPairsCount = 20)
	{
		// Drops the old cells and resets match state before rebuilding from the new data.
		boardRoot.DestroyChildren();
		matchedCount = 0;
		hasCurMatchCell = false;

		RectTransform rectTrans = GetComponent<RectTransform>();
		// A count of 0 means a random count from MyRandom.Range(4, 8).
		if (idPairsCount == 0) idPairsCount = VelbeTec.MyRandom.Range(4, 8);
		board.Init(boardData, idPairsCount, rectTrans.sizeDelta, rectTrans.rect.center);
		board.SetupBoardCommand(commandList);

		// Creates one square cell of board.cellSize for each data entry Walk visits and binds the
		// two together.
		board.Walk((cellData, i, j) =>
		{
			var cell = Instantiate(cellPrefab).GetComponent<RectTransform>();
			cell.transform.SetParent(boardRoot);
			cell.sizeDelta = Vector2.one * board.cellSize;
			Chess blockCell = cell.GetComponent<Chess>();
			cellData.BindCell(blockCell);
		});

		RefreshBoard();
	}
	public void ClearBoard()
	{
		board.Clear();

		// The model is cleared at once, while the views slide out over 0.8 s, alternating right
		// and left by the board width, and are destroyed when each tween completes.
		var sceneWidth = GetComponent<RectTransform>().rect.width;
		var idx = 0;
		foreach (Transform item in boardRoot)
		{
			idx++;
			item.DOLocalMoveX(idx % 2 == 0 ? -sceneWidth : sceneWidth, 0.8f).onComplete += () =>
			{
				Destroy(item.gameObject);
			};
		}
	}
	public void ShakeBoard()
	{
		transform.DOShakePosition(0.5f, 40);
	}
	public void OnSelectCell(Chess blockCell)
	{
		// Cleared on every tap, so only a match made by this tap lets the refresh run move
		// commands.
		hasCurMatchCell = false;
		// Tapping the selected cell again changes nothing; it does not deselect.
		if (this.lastTouchCell == blockCell)
		{
			return;
		}
		if (this.lastTouchCell == null)
		{
			this.lastTouchCell = blockCell;
			blockCell.SelectCell();
			AudioManager.Instance.Play("select");
			return;
		}

		// Equal matchIds try a path match; either way both cells are deselected and the selection
		// is cleared before the refresh.
		if (this.lastTouchCell.matchId == blockCell.matchId)
		{
			blockCell.UnSelectCell();
			AudioManager.Instance.Play("select");

			this.lastTouchCell.UnSelectCell();
			Vector2Int[] gridPath;
			if (board.Match(this.lastTouchCell, blockCell, out gridPath)) //直接匹配
			{
				matchedCount++;
				blockCell.RemoveSelf();
				this.lastTouchCell.RemoveSelf();
				ShowMatchPath(gridPath, this.lastTouchCell.matchId);
				TelbeNex.GlobalEvent.Dispatcher(TelbeNex.GlobalEvents.TryBoardMatchTwo);

				ResetTipState();//播放匹配成功时先取消提示状态
				AudioManager.Instance.Play("link_success");
				hasCurMatchCell = true;
			}
			else
			{
				AudioManager.Instance.Play("link_fail");
				ShakeBoard();
			}
			this.lastTouchCell = null;
		}
		else
		{
			// A different type just moves the selection and returns without refreshing.
			this.lastTouchCell.UnSelectCell();
			blockCell.SelectCell();
			this.lastTouchCell = blockCell;
			return;
		}

		RefreshBoard();
	}

	/// <summary>
	/// 重置主动提示状态
	/// </summary>
	void ResetTipState()
	{
		TelbeNex.GlobalEvent.Dispatcher(TelbeNex.GlobalEvents.HideTipsState);
		// Restarts the idle timer and allows a hint to be shown again.
		noCtrlTime = 0;
		hasShowTipsPath = false;
	}
	void RefreshBoard()
	{
		StartCoroutine(_RefreshBoard());
	}
	/// <summary>
	/// 校验棋盘数据
	/// 刷新方块位置
	/// 提示方块坐标更新
	/// </summary>
	IEnumerator _RefreshBoard()
	{
		board.Refresh(true);

		if (board.IsBoardEmpty())//流程正常的话 不会进入这个分支 新关卡数据没配置对
		{
			ResetTipState();
			FinishGame();
		}
		else
		{
			ResetTipState();

			// Move commands run only after a match in this tap; the mask blocks input for the same
			// 0.5 s the animated refresh takes.
			if (hasCurMatchCell && board.CheckMoveCommand())//进行匹配之后 ai会进行地图元素移动
			{
				board.Refresh(false, 0.5f);
				//锁住棋盘
				blockedMask.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				blockedMask.SetActive(false);
			}

			board.CheckSolution();//ai辅助选择可消除区域 保证活棋
			board.Refresh(false, 0.5f);
			// Saves the pair Update will show as a hint once the player goes idle.
			this.lastTipsMatchableSlots = board.lastMatchableFirstSlots;

		}
		TelbeNex.GlobalEvent.Dispatcher(TelbeNex.GlobalEvents.OnRefreshBoard);
	}

	private void ShowTipsMatchableSlotsPath()
	{
		var slots = lastTipsMatchableSlots;
		// A hint needs two slots; otherwise nothing is shown.
		if (slots == null || slots.Length < 2)
		{
			return;
		}

		var chess0 = slots[0].GetCell();
		var chess1 = slots[1].GetCell();
		Vector2Int[] gridPath = new Vector2Int[0];

		// The hint is shown only if the pair still links; its path is drawn with the tips style.
		if (board.Match(chess0, chess1, out gridPath))
		{
			chess0.SetTipsAnimation(true);
			chess1.SetTipsAnimation(true);
			ShowTipsMatchPath(gridPath);
		}
	}

	public ILinkSlot[] lastTipsMatchableSlots;

	bool hasCurMatchCell;

	public void FinishGame()
	{
		StartCoroutine(_FinishGame());
	}

	IEnumerator _FinishGame()
	{
		// Waits 1.7 s before dispatching the completion event.
		yield return new WaitForSeconds(1.7f);
		TelbeNex.GlobalEvent.Dispatcher("game-complete");
	}

	float noCtrlTime;
	bool hasShowTipsPath;

	void Update()
	{
		// Counts only while no hint is showing; after the cooldown a single hint is shown until
		// ResetTipState resets the flag.
		if (!hasShowTipsPath)
		{
			noCtrlTime += Time.deltaTime;
			if (noCtrlTime >= ConfigManager.ShowTipsPathCD)
			{
				noCtrlTime = 0;
				hasShowTipsPath = true;
				ShowTipsMatchableSlotsPath();
			}
		}
	}

	/// <summary>
	/// 只检查路径上的方块是否有特殊道具
	/// </summary>
	private void CheckBlockItemEffect(Vector2Int[] gridPath, ChessItemType itemType)
	{
		switch (itemType)
		{
			case ChessItemType.RedPacket:
				break;

			case ChessItemType.Hammer:
				{
					// A Hammer match removes every slot GetSameMatchIdSlots(false) returns, then
					// refreshes again.
					foreach (ILinkSlot slot in board.GetSameMatchIdSlots(false))
					{
						slot.GetCell()?.RemoveSelf();
					}
					RefreshBoard();
				}
				break;
			default:
				break;
		}
	}

	void ShowTipsMatchPath(Vector2Int[] gridPath)
	{
		Vector2[] linePath = new Vector2[0];
		// Converts each grid coordinate on the path to a local board position for the drawer.
		Array.Resize(ref linePath, gridPath.Length);
		for (int i = 0; i < linePath.Length; i++)
		{
			linePath[i] = board.GetLocalPos(gridPath[i]);
		}
		pathDrawer.DrawTipsPath(linePath);
	}
	void ShowMatchPath(Vector2Int[] gridPath, int matchId = 0)
	{
		// The matched id decides which item effect, if any, runs after the path is drawn.
		var itemType = LinkSearch.IsMatchItemId(matchId);
		Vector2[] linePath = new Vector2[0];
		Array.Resize(ref linePath, gridPath.Length);
		for (int i = 0; i < linePath.Length; i++)
		{
			linePath[i] = board.GetLocalPos(gridPath[i]);
		}
		pathDrawer.DrawPath(linePath);
		CheckBlockItemEffect(gridPath, itemType);
	}
}
