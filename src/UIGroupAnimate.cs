/*
 * Plays staggered DOTween enter and exit animations over every child of a UI container. PopStart
 * first records each child's local position, rotation and scale, keyed by instance id, and hides
 * the child. AnimateEnter then reactivates the children and tweens them from an offset state back
 * to the recorded values. AnimateExit tweens children away from wherever they currently are, in
 * reverse stagger order, and leaves them active. The move and scale enter modes read the recorded
 * values, so a child with no record animates toward the zero vector.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 列表群体动画播放
/// </summary>
public class UIGroupAnimate : MonoBehaviour
{
    public enum AnimateType
    {
        Fade,
        MoveCenterHorizontal,
        MoveCenterVertical,
        Scale,
        MoveBottomToTop
    }

    public AnimateType animateType;

    [Header("=====  进入动画配置    =====")]
    public bool isAutoStartAnimate = true;
    [Range(0, 5)]
    public float speedPopIn = 0.5f;
    public Ease easePopIn = Ease.OutSine;
    [Range(0, 2)]
    [Tooltip("播放动画前的初始值比例调整")]
    public float easeValuePopIn = 1;

    [Header("=====  离开动画配置    =====")]
    [Range(0, 5)]
    public float speedPopOut = 0.5f;
    public Ease easePopOut = Ease.OutSine;
    [Range(0, 2)]
    [Tooltip("播放动画前的初始值比例调整")]
    public float easeValuePopOut = 1;

    /// <summary>
    /// Keys are instance ids as strings. Entries are only added, never replaced, so the first
    /// recorded layout stays the home position for later enters until the component is destroyed.
    /// </summary>
    Dictionary<string, CacheState> _cacheDic = new Dictionary<string, CacheState>();

    struct CacheState
    {
        public Vector3 localPosition;
        public Vector3 localRotation;
        public Vector3 localScale;
        public float alpha;
    }

    public float delayTime;
    [Header("====  动画延迟偏移时间 ====")]
    public float offsetDelayTime = 0.1f;

    void Start()
    {
        if (isAutoStartAnimate)
        {
            PopStart();
        }
    }


    void OnDestroy()
    {
        _cacheDic.Clear();
    }

    /// <summary>
    /// Children are hidden right after being recorded, and AnimateEnter turns them back on, so
    /// nothing flashes in its final place before its tween starts.
    /// </summary>
    void CacheAllChildrenInfo()
    {
        foreach (Transform child in transform)
        {
            SaveCacheData(child);
            child.gameObject.SetActive(false);
        }
    }

    void SaveCacheData(Transform trans)
    {
        string id = trans.GetInstanceID().ToString();
        // Because existing entries are left alone, running PopStart again after an exit still
        // returns children to their first recorded positions rather than where the exit left them.
        if (!_cacheDic.ContainsKey(id))
        {
            _cacheDic.Add(id, new CacheState { localPosition = trans.localPosition, localRotation = trans.localEulerAngles, localScale = trans.localScale });
        }
    }

    CacheState GetCacheData(Transform trans)
    {
        string id = trans.GetInstanceID().ToString();
        if (_cacheDic.ContainsKey(id))
        {
            return _cacheDic[id];
        }
        // With no record the default struct is returned, so all of its vectors are zero.
        return default;
    }


    /// <summary>
    /// The transform parameter hides the component's own transform, so the children of the passed
    /// object are animated. Child n (counting from 0) starts after delay + offsetDelayTime * n;
    /// with offsetDelayTime 0.1 and delay 0, the third child begins at 0.2 s.
    /// </summary>
    public void AnimateEnter(Transform transform, AnimateType animateType, Ease ease, float power, float speed, float delay = 0, float offsetDelayTime = 0)
    {
        int index = 0;
        switch (animateType)
        {
            case AnimateType.Fade:
                index = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    Image image = child.GetComponent<Image>();
                    if (image)
                    {
                        // Starting alpha is 1 - power: power 1 starts fully transparent and power
                        // 0.3 starts at 0.7. Only children with an Image or Text advance the
                        // stagger index.
                        image.color = new Color(image.color.r, image.color.g, image.color.b, 1 - power);
                        image.DOFade(1, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                        index++;
                    }
                    else
                    {
                        Text text = child.GetComponent<Text>();
                        if (text)
                        {
                            text.color = new Color(text.color.r, text.color.g, text.color.b, 1 - power);
                            text.DOFade(1, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                            index++;
                        }
                    }
                }
                break;
            case AnimateType.MoveCenterHorizontal:
                index = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    CacheState data = GetCacheData(child);
                    bool isLeft = child.transform.position.x < transform.position.x;
                    Vector2 childSize = child.GetComponent<RectTransform>().sizeDelta;
                    Vector3 ori = data.localPosition;
                    // A child whose world x is left of the container starts further left by width
                    // * power, otherwise further right. At width 200 and power 1 it starts 200
                    // units out and slides back to its recorded position.
                    Vector3 startPos = ori + new Vector3(isLeft ? -childSize.x : childSize.x, 0) * power;
                    child.transform.localPosition = startPos;
                    child.transform.DOLocalMove(ori, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index++;
                }
                break;
            case AnimateType.MoveCenterVertical:
                index = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    CacheState data = GetCacheData(child);
                    bool isBelow = child.transform.position.y < transform.position.y;
                    Vector2 childSize = child.GetComponent<RectTransform>().sizeDelta;
                    Vector3 ori = data.localPosition;
                    // A child below the container starts offset upward by height * power, and a
                    // child at or above it starts offset downward.
                    Vector3 startPos = ori + new Vector3(0, isBelow ? childSize.y : -childSize.y) * power;
                    child.transform.localPosition = startPos;
                    child.transform.DOLocalMove(ori, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index++;
                }
                break;
            case AnimateType.Scale:
                index = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    Vector3 ori = GetCacheData(child).localScale;
                    // The start scale is uniform and ignores the recorded scale: power is clamped
                    // to 0..1, so power 1 starts at zero and power 0.4 at 0.6, then grows to the
                    // recorded scale.
                    float startScale = 1 - Mathf.Clamp(power, 0, 1);
                    child.transform.localScale = Vector3.one * startScale;
                    child.transform.DOScale(ori, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index++;
                }
                break;
            case AnimateType.MoveBottomToTop:
                index = 0;
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    // A CanvasGroup is added when missing so the whole child, including nested
                    // graphics, can fade as one.
                    CanvasGroup group = child.GetComponent<CanvasGroup>();
                    if (group == null)
                    {
                        group = child.gameObject.AddComponent<CanvasGroup>();
                    }
                    group.alpha = 0;
                    Vector3 ori = GetCacheData(child).localPosition;
                    // The child starts 400 * power units below its recorded position and rises
                    // while fading in over the same time.
                    Vector3 startPos = ori + new Vector3(0, -400) * power;
                    child.transform.localPosition = startPos;
                    child.transform.DOLocalMove(ori, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    group.DOFade(1, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index++;
                }
                break;
            default:
                break;
        }
    }

    public void AnimateExit(Transform transform, AnimateType animateType, Ease ease, float power, float speed, float delay, float offsetDelayTime = 0)
    {
        // The index starts at childCount and counts down, so the first child waits longest. With
        // three children and offsetDelayTime 0.1, delays are 0.3, 0.2 and 0.1 s, so the last child
        // leaves first.
        int index = transform.childCount;
        switch (animateType)
        {
            case AnimateType.Fade:
                foreach (Transform child in transform)
                {
                    Image image = child.GetComponent<Image>();
                    if (image)
                    {
                        image.DOFade(0, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                        index--;
                    }
                    else
                    {
                        Text text = child.GetComponent<Text>();
                        if (text)
                        {
                            text.DOFade(0, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                            index--;
                        }
                    }
                }
                break;
            case AnimateType.MoveCenterHorizontal:
                foreach (Component child in transform)
                {
                    bool isLeft = child.transform.position.x < transform.position.x;
                    Vector2 childSize = child.GetComponent<RectTransform>().sizeDelta;
                    // Exit offsets are added to the current local position, not the recorded one,
                    // so a second exit moves children further out.
                    Vector3 offset = new Vector3(isLeft ? -childSize.x : childSize.x, 0) * power;
                    Vector3 targetPos = child.transform.localPosition + offset;
                    child.transform.DOLocalMove(targetPos, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index--;
                }
                break;
            case AnimateType.MoveCenterVertical:
                foreach (Component child in transform)
                {
                    bool isBelow = child.transform.position.y < transform.position.y;
                    Vector2 childSize = child.GetComponent<RectTransform>().sizeDelta;
                    Vector3 offset = new Vector3(0, isBelow ? childSize.y : -childSize.y) * power;
                    // The offset is subtracted here, so a child below the container moves down by
                    // height * power and one above moves up.
                    Vector3 targetPos = child.transform.localPosition - offset;
                    child.transform.DOLocalMove(targetPos, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index--;
                }
                break;
            case AnimateType.Scale:
                foreach (Transform child in transform)
                {
                    // Every child shrinks to the same uniform scale, 1 - clamped power, whatever
                    // its recorded scale.
                    float target = 1 - Mathf.Clamp(power, 0, 1);
                    child.transform.DOScale(target, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index--;
                }
                break;
            case AnimateType.MoveBottomToTop:
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(true);
                    CanvasGroup group = child.GetComponent<CanvasGroup>();
                    if (group == null)
                    {
                        group = child.gameObject.AddComponent<CanvasGroup>();
                    }

                    // Moves down 400 * power from the current position while fading to 0.
                    Vector3 targetPos = child.transform.localPosition + new Vector3(0, -400) * power;
                    child.transform.DOLocalMove(targetPos, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    group.DOFade(0, speed).SetDelay(offsetDelayTime * index + delay).SetEase(ease);
                    index--;
                }
                break;
            default:
                break;
        }
    }

    [EditorButton, ContextMenu("测试进入动画")]
    public void PopStart()
    {
        // An inactive object is activated first, since the record-and-tween steps are the same in
        // both branches.
        if (gameObject.activeInHierarchy)
        {
            CacheAllChildrenInfo();
            AnimateEnter(transform, this.animateType, easePopIn, easeValuePopIn, speedPopIn, delayTime, offsetDelayTime);
            return;
        }
        gameObject.SetActive(true);
        CacheAllChildrenInfo();
        AnimateEnter(transform, this.animateType, easePopIn, easeValuePopIn, speedPopIn, delayTime, offsetDelayTime);
    }

    [EditorButton, ContextMenu("测试离开动画")]
    public void PopEnd()
    {
        AnimateExit(transform, this.animateType, easePopOut, easeValuePopOut, speedPopOut, delayTime, offsetDelayTime);
    }

    void Update()
    {
    }
}
