/*
 * Represents one tile on a link board: Init binds it to a slot and takes the match id from that
 * slot, and SetMatchId shows either an item icon frame or an atlas sprite depending on the id's
 * item type. While enabled it listens for global events that stop its hint animation and redraw
 * its skin, and clicks are reported by dispatching a selection event carrying the tile. RemoveSelf
 * frees the slot at once and hides the tile after a shrink tween.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using TelbeNex;
using LinkSystem;

public class Chess : MonoBehaviour, ILinkChess
{
    public ILinkSlot linkSlot;
    public Transform root;
    public Transform selectLight;
    public Image iconImage;
    public UIFrameIndex iconItem;
    private int _matchId;
    public int matchId => _matchId;
    public Vector2Int gridPosition = new Vector2Int();

    public Vector2Int GridPosition
    {
        get { return gridPosition; }
        set { gridPosition = value; }
    }

    void Awake()
    {
        // Both visuals start hidden; SetMatchId turns on the one that fits the id.
        this.iconItem.gameObject.SetActive(false);
        iconImage.gameObject.SetActive(false);
    }

    public void Init(ILinkSlot linkSlot)
    {
        this.linkSlot = linkSlot;
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        iconItem.gameObject.SetActive(false);
        iconImage.gameObject.SetActive(false);
        this.SetMatchId(this.linkSlot.GetMatchId());
    }

    public void MovePosition(Vector2 pos, float duration)
    {
        if (pos.Equals(transform.localPosition))
        {
            return;
        }

        if (duration == 0)
        {
            transform.localPosition = pos;
        }
        else
        {
            // Moved to last sibling so the tile draws over its siblings while it slides.
            transform.SetAsLastSibling();
            transform.DOLocalMove(pos, duration);
        }
    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable, so a hidden tile reacts to neither event.
        TelbeNex.GlobalEvent.Addlistener(TelbeNex.GlobalEvents.HideTipsState, this.OnTryMatch);
        TelbeNex.GlobalEvent.Addlistener<bool>(TelbeNex.GlobalEvents.RefreshChessSkin, this.OnRefreshSkin);
    }

    private void OnDisable()
    {
        TelbeNex.GlobalEvent.Removelistener(TelbeNex.GlobalEvents.HideTipsState, this.OnTryMatch);
        TelbeNex.GlobalEvent.Removelistener<bool>(TelbeNex.GlobalEvents.RefreshChessSkin, this.OnRefreshSkin);
    }

    private void OnRefreshSkin(bool animate)
    {
        if (animate)
        {
            // Flip: squash the icon to zero width over 0.15 s, swap the sprite while it is
            // invisible, then widen it back over 0.15 s.
            DOTween.Sequence()
                .Append(iconImage.transform.DOScale(new Vector3(0, 1, 1), 0.15f)).AppendCallback(() =>
                {
                    SetMatchId(matchId);
                }).Append(iconImage.transform.DOScale(new Vector3(1, 1, 1), 0.15f));
        }
        else
        {
            SetMatchId(matchId);
        }
    }

    private void OnTryMatch()
    {
        this.SetTipsAnimation(false);
    }

    public void SetTipsAnimation(bool active = false)
    {
        if (active)
        {
            // The hint sequence uses the game object as its id, so this Kill stops a running hint
            // before a new one starts.
            if (DOTween.IsTweening(this.gameObject))
            {
                DOTween.Kill(this.gameObject);
            }

            // One loop is a 0.2 s delay, a shrink to 0.8 over 0.3 s, two wiggles of 0.25 s and a
            // regrow over 0.3 s, about 1.3 s, repeated until killed.
            DOTween.Sequence()
                .Append(root.DOScale(Vector3.one * 0.8f, 0.3f).SetDelay(0.2f))
                .Append(root.DOLocalRotate(new Vector3(0, 0, -10), 0.1f))
                .Append(root.DOLocalRotate(new Vector3(0, 0, 0), 0.15f))
                .Append(root.DOLocalRotate(new Vector3(0, 0, -10), 0.1f))
                .Append(root.DOLocalRotate(new Vector3(0, 0, 0), 0.15f))
                .Append(root.DOScale(Vector3.one, 0.3f))
                .SetLoops(-1).SetId(this.gameObject);
        }
        else
        {
            // Reset by hand because killing the tween leaves root at whatever scale and angle it
            // had reached.
            this.root.transform.localScale = Vector3.one;
            this.root.transform.localEulerAngles = Vector3.zero;
            if (DOTween.IsTweening(this.gameObject))
            {
                DOTween.Kill(this.gameObject);
            }
        }
    }

    public void SetMatchId(int id)
    {
        _matchId = id;


        // Red packet and hammer ids show iconItem frames 0 and 1 with the sprite hidden; any other
        // id shows the atlas sprite.
        var type = LinkSearch.IsMatchItemId(this.matchId);
        if (type == ChessItemType.RedPacket)
        {
            this.iconItem.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            this.iconItem.index = 0;
        }
        else if (type == ChessItemType.Hammer)
        {
            this.iconItem.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            this.iconItem.index = 1;
        }
        else
        {
            this.iconItem.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            this.RefreshSkin();
        }
    }

    public void RefreshSkin()
    {
        var curSpriteAtlas = BoardManager.Instance.curSpriteAtlas;
        // Sprites are looked up by the id's decimal text, e.g. id 12 uses the sprite named "12".
        iconImage.sprite = curSpriteAtlas.GetSprite(this.matchId.ToString());
    }

    public void RemoveSelf()
    {
        //make to empty
        if (linkSlot != null)
        {
            // The slot is emptied immediately, while the tile stays visible through the 0.5 s
            // shrink and only then is deactivated.
            linkSlot.SetEmpty();
        }
        this.selectLight.gameObject.SetActive(false);
        transform.DOScale(Vector3.zero, 0.5f).onComplete += () =>
        {
            this.gameObject.SetActive(false);
        };
    }

    public void OnSelectCell()
    {
        GlobalEvent.Dispatcher(GlobalEvents.SelectBlockCell, this);
    }

    public void SelectCell()
    {
        this.selectLight.gameObject.SetActive(true);
    }

    public void UnSelectCell()
    {
        this.selectLight.gameObject.SetActive(false);
    }

    public void RefreshCell()
    {
    }

    void OnDestroy()
    {
        linkSlot = null;
    }
}
