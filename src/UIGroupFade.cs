/*
 * Drives a CanvasGroup's alpha through three timed phases in order: fade in, hold, fade out. Each
 * phase with zero length is skipped. When the last phase ends, fading stops and onFadeOut fires.
 * Awake starts the sequence with the inspector values.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(CanvasGroup))]
public class UIGroupFade : MonoBehaviour
{
    [Header("=====  淡入淡出设置 =====")]
    public float fadeWait = 2.0f;
    public float fadeOut = 0.5f;
    public float fadeIn;

    float _fadeIn;
    float _fadeWait;
    float _fadeOut;
    
    CanvasGroup canvasGroup;

    public bool isFading { get; private set; }
    public bool autoStart;

    public UnityEvent onFadeOut;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        StartFade(fadeIn, fadeWait, fadeOut, autoStart);
    }

    public void StartFade(float fadeIn, float fadeWait, float fadeOut, bool autoStart = true)
    {
        this.fadeIn = fadeIn;
        this.fadeWait = fadeWait;
        this.fadeOut = fadeOut;
        // Clearing every timer lets a reused instance replay from the start. Alpha starts at 0
        // only when there is a fade-in phase.
        _fadeIn = _fadeWait = _fadeOut = 0;
        if (fadeIn != 0)
        {
            canvasGroup.alpha = 0;
        }
        else
        {
            canvasGroup.alpha = 1;
        }
        isFading = autoStart;
    }

    public void Restart()
    {
        // The fade-in timer is left untouched, so after a completed fade-in the sequence resumes
        // at the hold phase.
        _fadeWait = _fadeOut = 0;
        isFading = true;
    }
    
    public void StartFade()
    {
        isFading = true;
    }

    public void FadeOut()
    {
        // Filling the hold timer skips straight to the fade-out phase. The <= test still gives one
        // more frame at full alpha.
        _fadeWait = fadeWait;
        _fadeOut = 0;
        isFading = true;
    }
    
    void Update()
    {
        if (!isFading) return;
        float deltaTime = Time.deltaTime;
        float alpha = 0;
        if (_fadeIn <= fadeIn && fadeIn != 0)
        {
            _fadeIn += deltaTime;
            alpha = Mathf.SmoothStep(0, 1, _fadeIn / fadeIn);
        }
        else if (_fadeWait <= fadeWait && fadeWait != 0)
        {
            _fadeWait += deltaTime;
            alpha = 1;
        }
        else if (_fadeOut <= fadeOut && fadeOut != 0)
        {
            _fadeOut += deltaTime;
            alpha = Mathf.SmoothStep(1, 0, _fadeOut / fadeOut);
        }
        else
        {
            // On this frame alpha is set to 0, so the group ends hidden. When every phase is zero,
            // this happens on the first Update.
            isFading = false;
            onFadeOut?.Invoke();
        }
        
        canvasGroup.alpha = alpha;
    }
}
