/*
 * Plays entry and exit animations for a popup. The CanvasGroup alpha fades over the same duration
 * as a scale, rotation or screen-relative move on content, and darkImage fades in to its own
 * alpha. Entry can start in Awake, optionally delayed, and can chain into the exit after
 * delayEndTime. The exit then disables or destroys the object and runs an optional callback. Every
 * tween is tagged with the GameObject so OnDestroy can kill them all at once. restPos keeps move
 * animations anchored to content's first position across repeated pops.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

#pragma warning disable 0618,0168

#region PopAnimate
[AddComponentMenu("UI/Behavior/PopAnimate")]
public class UIPopAnimate : MonoBehaviour
{
    [Header("=====  动画目标  =====")]
    [Tooltip("弹窗动画")]
    public Image darkImage;
    [Tooltip("动画播放的目标")]
    public GameObject content;
    
    [Header("=====  自动销毁  =====")]
    public float delayStartTime;
    [Tooltip("动画播放完毕后是否隐藏 (方便回收设定)")]
    public bool isFadeOutDisable = false;
    [HideInInspector]
    public CanvasGroup canvasGroup;

	/// <summary>
	/// Motion kinds shared by entry and exit. NONE falls to the default case, which holds scale at
	/// 1.
	/// </summary>
	public enum ANIMATE_STATE{
        NONE,
        FADE,
        SCALE,
        SPREAD,
        ROTATE_X,
        ROTATE_Y,
        ROTATE_Z,
        MOVE_UP,
        MOVE_DOWN,
        MOVE_RIGHT,
        MOVE_LEFT,
    }

    [Header("=====  进入动画  =====")]
    [Tooltip("是否在一开始就播放动画")]
    public bool isAutoStartAnimate = true;
    public ANIMATE_STATE animatePopIn = ANIMATE_STATE.SCALE;
    public Ease easePopIn = Ease.InOutBack;
    [Range(0,5)]
    public float speedPopIn = 0.5f;
    [Range(0, 1)][Tooltip("播放动画前的初始值比例调整")]
    public float easeValuePopIn = 0.3f;

    [Header("=====  离开动画  =====")]
    [Tooltip("是否结束播放动画")]
    public bool isAutoEndAnimate = true;
    public ANIMATE_STATE animatePopOut = ANIMATE_STATE.SCALE;
    public Ease easePopOut = Ease.InOutBack;
    [Range(0, 5)]
    public float speedPopOut = 0.5f;
    [Range(0, 1)]
    [Tooltip("播放动画完成后的值比例调整")]
    public float easeValuePopOut = 0.3f;

    [Tooltip("自动播放延迟的时间")]
    public float delayEndTime = 0.5f;
    [Tooltip("动画播放完毕后是否直接销毁")]
    public bool isFadeOutDestroy = true;

    /// <summary>
    /// Set by PopEnd(action) and run when the exit tween completes.
    /// </summary>
    System.Action callbackAction;
    /// <summary>
    /// Rest position of the content, kept from the first pop so a move exit does not shift it.
    /// </summary>
    Vector3? restPos;
    void Awake()
    {
        CanvasGroup cGroup = GetComponent<CanvasGroup>();
        if (!cGroup)
        {
            cGroup = gameObject.AddComponent<CanvasGroup>();
        }
        canvasGroup = cGroup;
        // For a delayed start, alpha is zeroed so the popup stays invisible during the wait.
        // Invoke calls the method by its name.
        if (isAutoStartAnimate)
        {
            if (delayStartTime <= 0)
            {
                OnPlayAnimationIn();
            }
            else
            {
                canvasGroup.alpha = 0;
                Invoke("OnPlayAnimationIn", delayStartTime);
            }
        }
    }

    void OnPlayAnimationIn()
    {
        var image = darkImage;
        var target = content;
        float duration = speedPopIn;
        float fadeDstValue = 0;
        if (image)
        {
            // The image's configured alpha is remembered as the fade target, then zeroed so it
            // fades in from transparent.
            fadeDstValue = image.color.a;
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
            DOTweenModuleUI.DOFade(image, fadeDstValue, duration);
        }

        canvasGroup.alpha = 0;
        // The id ties the tween to this GameObject so DOTween.Kill in OnDestroy stops it.
        DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 1, duration).SetId(gameObject);

        float easeValue = easeValuePopIn;
        Tween tween;
        RectTransform rect = target.GetComponent<RectTransform>();
        // Move offsets are fractions of the screen. Example: easeValue 0.3 on a 1920-pixel-tall
        // screen gives 576.
        float verticalScreenSize = Screen.height * easeValue;
        float horizontalScreenSize = Screen.width * easeValue;
        // The first call captures content's position. Later calls reset to it before moving, so an
        // earlier move exit does not offset the next entry.
        restPos = restPos ?? rect.localPosition;
        rect.localPosition = restPos.Value;
        Vector3 movePos = rect.localPosition;
        switch (animatePopIn)
        {
            case ANIMATE_STATE.SCALE:
                // Example: easeValue 0.3 grows from 0.7 to full scale.
                target.transform.localScale = new Vector3(1 - easeValue, 1 - easeValue, 1 - easeValue);
                tween = target.transform.DOScale(1, duration).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.SPREAD:
                // Example: easeValue 0.3 shrinks from 2.5 to full scale.
                target.transform.localScale = new Vector3(easeValue * 5 + 1, easeValue * 5 + 1, easeValue * 5 + 1);
                tween = target.transform.DOScale(1, duration).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_X:
                // Example: easeValue 0.3 starts at -72 degrees. FastBeyond360 rotates through the
                // given angle rather than the shortest path.
                target.transform.localEulerAngles = new Vector3(360f * (easeValue - 0.5f), 0, 0);
                tween = target.transform.DOLocalRotate(new Vector3(0, 0, 0), duration, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_Y:
                target.transform.localEulerAngles = new Vector3(0, 360f * (easeValue - 0.5f), 0);
                tween = target.transform.DOLocalRotate(new Vector3(0, 0, 0), duration, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.ROTATE_Z:
                target.transform.localEulerAngles = new Vector3(0, 0, 360f * (easeValue - 0.5f));
                tween = target.transform.DOLocalRotate(new Vector3(0, 0, 0), duration, RotateMode.FastBeyond360).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_UP:
                // MOVE_UP starts below the rest position and rises into it. The other moves start
                // offset on the opposite side of their direction.
                rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y - verticalScreenSize, rect.localPosition.z);
                tween = rect.DOLocalMoveY(movePos.y, duration).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_DOWN:
                rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y + verticalScreenSize, rect.localPosition.z);
                tween = rect.DOLocalMoveY(movePos.y, duration).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_LEFT:
                rect.localPosition = new Vector3(rect.localPosition.x + horizontalScreenSize, rect.localPosition.y, rect.localPosition.z);
                tween = rect.DOLocalMoveX(movePos.x, duration).SetEase(easePopIn);
                break;
            case ANIMATE_STATE.MOVE_RIGHT:
                rect.localPosition = new Vector3(rect.localPosition.x - horizontalScreenSize, rect.localPosition.y, rect.localPosition.z);
                tween = rect.DOLocalMoveX(movePos.x, duration).SetEase(easePopIn);
                break;
            default:
                // Scale is reset and tweened to the same value, so the motion does nothing but
                // onComplete still fires after the duration.
                target.transform.localScale = new Vector3(1 , 1, 1);
                tween = target.transform.DOScale(1, duration).SetEase(easePopIn);
                break;
        }
        tween.SetId(gameObject);

        // With auto end, the exit starts delayEndTime seconds after the entry motion completes.
        if (isAutoEndAnimate && tween != null)
        {
            tween.onComplete += () =>
            {
                Invoke("OnPlayAnimationOut", delayEndTime);
            };
        }

    }

    void OnPlayAnimationOut()
    {
        var image = darkImage;
        var target = content;
        float duration = speedPopOut;
        float fadeValue = 0;
        if (image)
        {
            fadeValue = image.color.a;
        }
        // The CanvasGroup fades out over the exit duration, whatever the motion.
        DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0, duration).SetId(gameObject);

        Tween tween;
        float easeValue = easeValuePopOut;
        RectTransform rect = target.GetComponent<RectTransform>();
        float verticalScreenSize = Screen.height * easeValue;
        float horizontalScreenSize = Screen.width * easeValue;
        // Captures the rest position in case the exit runs before any entry.
        restPos = restPos ?? rect.localPosition;
        switch (animatePopOut)
        {
            case ANIMATE_STATE.SCALE:
                tween = target.transform.DOScale(1 - easeValue, duration).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.SPREAD:
                tween = target.transform.DOScale(easeValue * 5 + 1, duration).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_X:
                tween = target.transform.DOLocalRotate(new Vector3(360f * (easeValue - 0.5f), 0, 0), duration, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_Y:
                tween = target.transform.DOLocalRotate(new Vector3(0, 360f * (easeValue - 0.5f), 0), duration, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.ROTATE_Z:
                tween = target.transform.DOLocalRotate(new Vector3(0, 0, 360f * (easeValue - 0.5f)), duration, RotateMode.FastBeyond360).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_UP:
                // Exit moves start from the current position and head off-screen in the named
                // direction by the screen fraction.
                tween = rect.DOLocalMoveY(rect.localPosition.y + verticalScreenSize, duration).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_DOWN:
                tween = rect.DOLocalMoveY(rect.localPosition.y - verticalScreenSize, duration).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_LEFT:
                tween = rect.DOLocalMoveX(rect.localPosition.x - horizontalScreenSize, duration).SetEase(easePopOut);
                break;
            case ANIMATE_STATE.MOVE_RIGHT:
                tween = rect.DOLocalMoveX(rect.localPosition.x + horizontalScreenSize, duration).SetEase(easePopOut);
                break;
            default:
                tween = target.transform.DOScale(1, duration);
                break;
        }
        tween.SetId(gameObject);
        // Disabling takes precedence over destroying. The disable path keeps the callback for
        // reuse, while the destroy path clears it after calling.
        if (isFadeOutDisable)
        {
            tween.onComplete += () =>
            {
                gameObject.SetActive(false);
                if (callbackAction != null)
                {
                    callbackAction();
                }
            };
        }
        else if (isFadeOutDestroy)
        {
            tween.onComplete += () =>
            {
                // The object is destroyed 0.1 s after the exit tween ends.
                Destroy(gameObject, 0.1f);
                if (callbackAction != null)
                {
                    callbackAction();
                    callbackAction = null;
                }
            };
        }
    }

    //--------------
    //--如果外部调用，消除动画方便动画停止的时候删除
    //--------------

    public void PopStart()
    {
        OnPlayAnimationIn();
    }

    public void PopEnd()
    {
        OnPlayAnimationOut();
    }

    /// <summary>
    /// Stores the callback before the exit so the completion handler can call it.
    /// </summary>
    public void PopEnd(System.Action action)
    {
        callbackAction = action;
        OnPlayAnimationOut();
    }

    void OnDestroy()
    {
        // Kills every tween tagged with this GameObject so none keeps running on destroyed
        // objects.
        DOTween.Kill(gameObject);
    }
}
#endregion
