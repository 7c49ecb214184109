/*
 * Runs the in-game HUD: the level label, the item buttons and a progress bar. Each GetFlyPoint
 * event, such as those PathDrawer raises, spawns a pooled star that flies to goldIcon. When the
 * star arrives, the bar's target is read from BoardManager, and Update eases the fill toward it
 * every frame. The item buttons spend GameSave counters and broadcast OnUseItem.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;



public class UIGameMain : MonoBehaviour
{
    public BhvEasyPool starPool;
    public Transform goldIcon;
    public UIButtonGroup buttonGroup;

    [Header("进度条")]
    public Text levelText;
    public Image levelProgressBar;

    /// <summary>
    /// _gameProgress is the fill on screen and _gameProgressTarget the value it eases toward; Init
    /// sets both to zero.
    /// </summary>
    private float _gameProgress = 0;
    private float _gameProgressTarget = 0;

    private void OnEnable()
    {
        TelbeNex.GlobalEvent.Addlistener<Vector3, float>(TelbeNex.GlobalEvents.GetFlyPoint, OnGetProgress);
    }
    private void OnDisable()
    {
        TelbeNex.GlobalEvent.Removelistener<Vector3, float>(TelbeNex.GlobalEvents.GetFlyPoint, OnGetProgress);
    }

    public void Init()
    {
        _gameProgress = _gameProgressTarget = 0;
        levelProgressBar.fillAmount = 0;
        RefreshGameState();
        RefreshItemState();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {
        levelProgressBar.fillAmount = 0;
        RefreshGameState();
        RefreshItemState();
    }

    /// <summary>
    /// 使用道具（皮肤=打乱）
    /// </summary>
    /// <param name="type"></param>
    public void OnUseItem(string type)
    {
        switch (type)
        {   
            case "skin":
                // An item is spent and announced only when its count is at least 1; the labels are
                // refreshed either way.
                if (GameSave.data.itemSkin >= 1)
                {
                    GameSave.data.itemSkin -= 1;
                    TelbeNex.GlobalEvent.Dispatcher<string>(TelbeNex.GlobalEvents.OnUseItem, "skin");
                }

                break;
            case "shuffle":
                if (GameSave.data.itemShuffle >= 1)
                {
                    GameSave.data.itemShuffle -= 1;
                    TelbeNex.GlobalEvent.Dispatcher<string>(TelbeNex.GlobalEvents.OnUseItem, "shuffle");
                }

                break;
        }
        RefreshItemState();
    }

    /// <summary>
    /// 刷新道具状态
    /// </summary>
    public void RefreshItemState()
    {
        Transform shuffle = buttonGroup.transform.GetChild(0); //重排按钮
        Transform skin = buttonGroup.transform.GetChild(1); //换肤按钮

        // Each label shows its own counter, and the same pairing drives the free badge.
        shuffle.GetComponentInChildren<Text>().text = $"{GameSave.data.itemShuffle}";
        skin.GetComponentInChildren<Text>().text = $"{GameSave.data.itemSkin}";

        // The free badge shows once a count is 0 or below; a button without bg/free is skipped.
        shuffle.Find("bg/free")?.gameObject.SetActive(GameSave.data.itemShuffle <= 0);
        skin.Find("bg/free")?.gameObject.SetActive(GameSave.data.itemSkin <= 0);
    }

    /// <summary>
    /// 刷新关卡状态
    /// </summary>
    public void RefreshGameState()
    {
        // level is zero-based, so level 0 shows as 1.
        levelText.text = $"关卡{GameSave.data.level + 1}";
    }

    /// <summary>
    /// 获取进度
    /// </summary>
    private void OnGetProgress(Vector3 pos, float delay = 0f)
    {
        var star = starPool.Get();
        star.transform.position = pos;
        star.transform.localScale = Vector3.zero;

        VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.DelayPlay(delay + 0.5f, "coin", 1);

        Sequence seq = DOTween.Sequence();
        seq.Insert(0, star.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
        // Appended after the 0.3 s grow, the move starts 0.2 + delay seconds later: with a 0.1 s
        // delay the star leaves at 0.6 s and reaches the icon at 1.1 s.
        seq.Append(star.transform.DOMove(goldIcon.position, 0.5f).SetDelay(0.2f+delay));
        seq.AppendCallback(() => 
        {
            // Progress is read only when the star arrives, so the bar moves after the flight ends.
            _gameProgressTarget = BoardManager.Instance.LevelProgress;
        });
        seq.Append(star.transform.DOScale(Vector3.zero, 0.3f));
        seq.AppendCallback(() => {
            starPool.Put(star);
        });
    }

    private void Update()
    {
        // Each frame closes a deltaTime × 2 share of the gap; at 60 fps that is about 3.3% per
        // frame, which gives an ease-out rather than a fixed-rate fill.
        _gameProgress = Mathf.Lerp(_gameProgress, _gameProgressTarget, Time.deltaTime * 2);
        levelProgressBar.fillAmount = _gameProgress;
    }

    public void OnButtonDown(string type)
    {
        VelbeTec.SingletonMonoBehaviour<AudioManager>.Instance.Play("click");
        switch (type)
        {
            case "close":

                break;
            case "skip":

                break;
        }
    }
}
