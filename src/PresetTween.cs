/*
 * Plays a preset DOTween effect on this object's transform or UI Graphic when RunTween is called,
 * chosen by type and scaled by duration and power. A flag ignores further calls until the running
 * tween completes. Each tween's id is the GameObject, so OnDestroy can kill whatever is still
 * playing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     预定义的动画特效
/// </summary>
public class PresetTween : MonoBehaviour
{
    public enum TweenType
    {
        PunchScale,
        PunchRotate,
        FadeInOut,
        FadeWave
    }

    private bool isTween;

    private Vector3 _scale = Vector3.one;

    public float duration = 0.3f;
    public float power = 1f;
    public TweenType type;

    private void Start()
    {
        // Captured once, so PunchScale and the default case reset to this scale before each punch.
        _scale = transform.localScale;
    }

    public void RunTween()
    {
        if (isTween) return;
        isTween = true;
        Tween tween;
        switch (type)
        {
            case TweenType.PunchScale:
                transform.localScale = _scale;
                tween = transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f) * power, duration, 10);
                break;
            case TweenType.PunchRotate:
                tween = transform.DOPunchRotation(new Vector3(0, 0, 30f) * power, duration, 10);
                break;
            case TweenType.FadeInOut:
                var seq = DOTween.Sequence();
                var g = GetComponent<Graphic>();
                // Fades alpha down to 1 - power, clamped to 0..1, then back to full, each half
                // taking half the duration; for example, power 0.4 and duration 0.3 fade to 0.6
                // over 0.15 s.
                seq.Append(g.DOFade(1f * Mathf.Clamp(1 - power, 0f, 1f), 0.5f * duration));
                seq.Append(g.DOFade(1f, 0.5f * duration));
                tween = seq;
                break;
            case TweenType.FadeWave:
                var seq2 = DOTween.Sequence();
                transform.localScale = Vector3.zero;
                var g2 = GetComponent<Graphic>();
                seq2.Append(g2.DOFade(1f, 0.5f * duration));
                seq2.Append(g2.DOFade(0f, 0.5f * duration));
                // Inserted at time 0, so it runs alongside both fades over the whole duration,
                // growing the object from zero to 1 + power.
                seq2.Insert(0, transform.DOScale(Vector3.one * (1 + power), duration));
                tween = seq2;
                break;
            default:
                transform.localScale = _scale;
                tween = transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f) * power, duration, 10);
                break;
        }

        tween.SetId(gameObject);
        tween.onComplete += () => { isTween = false; };
    }

    private void OnDestroy()
    {
        DOTween.Kill(gameObject);
    }
}
