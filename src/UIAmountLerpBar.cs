/*
 * Animates a two-layer fill bar where progress is the target and _progress trails it, so the gap
 * between the layers shows in the heal or damage color.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIAmountLerpBar : MonoBehaviour
{
	[Header("===== 图片 =====")]
	public Image mBgBar;			// 背景
	public Image mColorBar1;		// 最先变化的颜色条
	public Image mColorBar2;		// 后变化的颜色条

	[Header("===== COLOR 颜色 =====")]
	public Color damageColor;
	public Color healColor;
	public Color baseColor;

	[Range(0, 1.0f)]
	public float progress = 1;

	public float lerpSpeed = 2;

	public bool startFillAnimate;

	private float _progress;

	private CanvasGroup canvasGroup;

	void Awake()
	{
		if (!startFillAnimate)
		{
			// Without the start animation, both layers begin full, so nothing catches up over the
			// first frames.
			ForceSetProgress(1);
		}
		canvasGroup = GetComponent<CanvasGroup>();
	}

	public void ForceSetProgress(float value)
	{
		_progress = progress = value;
		mColorBar2.fillAmount = _progress;
		mColorBar1.fillAmount = progress;
	}

	void Update()
	{
		// Each frame closes lerpSpeed * deltaTime of the remaining gap, so the trailing layer
		// slows as it nears the target.
		_progress = Mathf.Lerp(_progress, progress, lerpSpeed * Time.deltaTime);

		// 如果是加血
		if (_progress < progress)
		{
			mColorBar1.color = healColor;
			mColorBar2.fillAmount = _progress;
			mColorBar1.fillAmount = progress;
		}
		else
		{
			// 减血
			mColorBar1.color = damageColor;
			mColorBar1.fillAmount = _progress;
			mColorBar2.fillAmount = progress;
		}
	}
}
