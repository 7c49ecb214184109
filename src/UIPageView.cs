/*
 * Horizontal paging for a ScrollRect. InitPage sizes content to one view width per cell, creates
 * or removes cells, and centres each cell in its slot. It stores each page's normalized scroll
 * position and links an optional UIPageHandle. Paging either jumps straight to a stored position
 * or sets a target that Update lerps toward. When a drag ends, the page is chosen by the nearest
 * stored position plus a one-page nudge for short flicks. Page changes are reported once each
 * through OnPageChanged and mirrored on the handle strip.
 */
#pragma warning disable 0618,0168
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

#pragma warning restore 0618,0168

#region PageView
[AddComponentMenu("UI/Behavior/PageView")]
public class UIPageView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    //靠页面view大小和位置
    public float smooting = 4;//页面的移动速度 -平滑速率
    [Tooltip("翻页敏感程度")][Range(0f, 0.5f)]
    public float sensitivity = 0.15f;//翻页的敏感度

    /// <summary>
    /// Returns 0 until a page has been set, because currentPageIndex starts at -1.
    /// </summary>
    public int page{
		get{
			if (currentPageIndex < 0) {
                return 0;
			}
			return currentPageIndex;
		}
	}

    /// <summary>
    /// Normalized horizontalNormalizedPosition of each page, indexed by page; filled by InitPage
    /// and read by paging and drag snapping.
    /// </summary>
    private List<float> posList = new List<float>();

    private ScrollRect scrollRect;//滚动信息
    /// <summary>
    /// targethorizontal, startTime and stopMove drive the easing in Update. Each paging or drag end
    /// resets startTime to 0 and clears stopMove.
    /// </summary>
    private float targethorizontal = 0;
    private bool isDrag = false;
    private int currentPageIndex = -1;
    public Action<int> OnPageChanged;
    public RectTransform content;
    private bool stopMove = true;
    private float startTime = 0;

    /// <summary>
    /// Set at the end of InitPage. Until then _PageTo waits and both drag handlers return early.
    /// </summary>
    private bool _isInitFinished = false;

    [Tooltip("自动初始化pageview,适合固定的情况")]
    public bool manualInit = false;
    public GameObject cellPrefab;
    public int cellPrefabFillCount;

    private float startDragHorizontal = 0;

    public UIPageHandle mPageHandle;

	// Use this for initialization
	void Start () 
    {
        // With manualInit false, the page initializes itself at Start; otherwise a caller must run
        // InitPage.
        if (!manualInit)
        {
            InitPage();
        }
	}

	/// <summary>
	/// 初始化-页通用方法
	/// </summary>
	public void InitPage(int page = 0, int pageMax = 0)
	{
        // A pageMax of 0 keeps the inspector fill count.
        if (pageMax != 0)
        {
            cellPrefabFillCount = pageMax;
        }
		FillCell ();

		//获取组件
		scrollRect = transform.GetComponent<ScrollRect>();
		RectTransform rectT = GetComponent<RectTransform>();
        int cellCount = cellPrefabFillCount;
        // Each page is exactly one view wide, so n cells make content n times the view width.
        float contentWidth = cellCount * rectT.rect.width;
        content.sizeDelta = new Vector2(contentWidth, rectT.rect.height);

        // scrollWidth is the distance content can actually scroll. With one page it is 0, so 0.1
        // is used to avoid dividing by zero; the single position is still 0.
        float scrollWidth = content.rect.width - rectT.rect.width;
        if (scrollWidth == 0){
            scrollWidth = 0.1f;
        }
            
        posList.Clear();
		for (int i = 0; i < cellCount; i++) {
            // Example: view width 400 and 5 cells give content 2000 and scrollWidth 1600, so the
            // positions are 0, 0.25, 0.5, 0.75 and 1.
            posList.Add(rectT.rect.width * i / scrollWidth);
        }

        //初始化Toggle
        InitPageHandle(cellCount);
		// PageTo only starts a coroutine that waits for _isInitFinished. The initial jump
		// therefore happens after the flag is set on the next line.
		PageTo (page, true);
        _isInitFinished = true;
    }

	public void FillCell(){
		float width;
		int fillCount;
		Rect rectView = GetComponent<RectTransform> ().rect;
		width = rectView.width;

		// Positive means cells are missing and are cloned from cellPrefab; negative means children
		// at sibling index cellPrefabFillCount or above are destroyed.
		fillCount = cellPrefabFillCount - content.transform.childCount;
		if (fillCount > 0) {
			//add
			for (int i = 0; i < fillCount; i++) {
				GameObject cell = GameObject.Instantiate (cellPrefab);
				cell.transform.SetParent (content.transform);
				cell.transform.localScale = cellPrefab.transform.localScale;
				cell.transform.localPosition = cellPrefab.transform.localPosition;
			}
		} else if (fillCount < 0) {
			//remove
			foreach (Transform child in content.transform){
				if (child.GetSiblingIndex () >= cellPrefabFillCount) {
					// Destroy takes effect at the end of the frame, so the positioning loop below
					// still visits these children.
					GameObject.Destroy (child.gameObject);
				}
			}
		}

		foreach (Transform child in content.transform) {
			int index = child.GetSiblingIndex ();
			// Centres each cell in its slot. Example: width 400 and index 2 give x = 1000.
			child.localPosition = new Vector3(width * (index + 0.5f), child.localPosition.y, child.localPosition.z);
		}
	}

    void Update()
    {
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;

            // t rises with elapsed time. Once it reaches 1, after 1/smooting seconds (0.25 s at
            // 4), Lerp lands exactly on the target and movement stops.
            float t = startTime * smooting;

            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
                stopMove = true;
        }
    }

    public void PageTo(int index)
    {
        PageTo(index, false);
    }

    /// <summary>
    /// Instant jumps (noEffect) set the scroll position at once; otherwise Update eases toward the
    /// target.
    /// </summary>
    public void PageTo(int index, bool noEffect = false)
    {
        StartCoroutine(_PageTo(index, noEffect));
    }

    /// <summary>
    /// 点击事件触发，滑动到指定位置
    /// </summary>
    /// <param name="index"></param>
    public IEnumerator _PageTo(int index, bool noEffect = false)
    {
        // Lets a page be requested before initialization; it is applied once InitPage finishes.
        yield return new WaitUntil(() => _isInitFinished);
        // Out-of-range indices are ignored, with no event and no handle update.
        if (index >= 0 && index < posList.Count)
        {
            if (noEffect)
            {
                scrollRect.horizontalNormalizedPosition = posList[index];
            }
            else
            {
                //设置当前坐标，更新函数进行插值
                targethorizontal = posList[index];
                isDrag = false;
                startTime = 0;
                stopMove = false;
            }

            SetPageIndex(index);
            // Keeps the handle strip in step even when the move came from code or a drag rather
            // than a tab press.
            GetIndex(index);
        }
    }

    private void SetPageIndex(int index)
    {
        // OnPageChanged fires only when the index actually changes, so repeated requests for the
        // same page stay silent.
        if (currentPageIndex != index)
        {
            currentPageIndex = index;
            if (OnPageChanged != null)
                OnPageChanged(index);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!_isInitFinished)
        {
            return;
        }
        isDrag = true;
        startDragHorizontal = scrollRect.horizontalNormalizedPosition;
    }

    //拖拽结束
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!_isInitFinished)
        {
            return;
        }
        float posX = scrollRect.horizontalNormalizedPosition;
        // The clamped value is used for the nearest-page search; dragOffset below uses the raw
        // value, which can be past the ends during overscroll.
        posX = Mathf.Clamp(posX, 0f, 1f);

        float dragOffset = scrollRect.horizontalNormalizedPosition - startDragHorizontal;
        
        float absoluteDistance = Mathf.Abs(dragOffset);

        // Pages lie 1/(count-1) apart. Example: 5 pages gives 0.25; with sensitivity 0.15 a drag
        // over 0.0375 but under 0.125 advances one page.
        float singlePageWidth = 1.0f / (posList.Count - 1);
        int pageOffset = 0;

        // Short flicks count as one page in the drag direction. Drags of half a page or more rely
        // on nearest-page snapping alone.
        if (absoluteDistance / singlePageWidth > sensitivity && absoluteDistance < singlePageWidth * 0.5f)
        {
            pageOffset = dragOffset > 0 ? 1 : -1;
        }

        int index = 0;
        // Linear search for the page position closest to where the drag ended.
        float offset = Mathf.Abs(posList[index] - posX);
        for (int i = 1; i < posList.Count; i++)
        {
            float distance = Mathf.Abs(posList[i] - posX);
            if (distance < offset)
            {
                index = i;
                offset = distance;
            }
        }

        // The nudge is kept inside the first and last pages.
        index = Mathf.Clamp(index + pageOffset, 0, posList.Count - 1);

        SetPageIndex(index);
        GetIndex(index);
        //设置当前坐标，更新函数进行插值
        targethorizontal = posList[index];
        isDrag = false;
        startTime = 0;
        stopMove = false;
    }

    /// <summary>
    /// 初始化pagehandle，业绩响应点击事件
    /// </summary>
    public void InitPageHandle(int childCount)
    {
        if (mPageHandle)
        {
			// Handles are sized to the page count; tab changes route back through
			// OnPageValueChange to PageTo.
			mPageHandle.Init (0, childCount);
			mPageHandle.onTabChange.AddListener(OnPageValueChange);
        }
    }

    /// <summary>
    /// 点击获取下标
    /// </summary>
    /// <param name="index"></param>
    public void OnPageValueChange(int index)
    {
        PageTo(index);
    }

    /// <summary>
    /// 获取下标传递给和page关联的ToggleGroup
    /// </summary>
    /// <param name="index"></param>
    public void GetIndex(int index)
    {
        if (!mPageHandle) {
            return;
        }
        mPageHandle.ToggleTab (index);
    }
}
#endregion
