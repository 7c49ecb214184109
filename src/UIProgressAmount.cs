/*
 * Two-layer progress bar. progress is the target and _progress is the shown value, eased toward it
 * each frame. The bottom image shows the larger of the two in the increase or reduce colour, and
 * the top image shows the smaller. At or below dangerRange, the background pulses between colorBg
 * and colorDanger.
 */
#pragma warning disable 0618,0168
using UnityEngine;
using UnityEngine.UI;

public class UIProgressAmount : MonoBehaviour
{
    [Header("=====  图片设置 =====")]
    public Image imageBg;
    public Image imageBottom;
    public Image imageTop;

    [Header("=====  颜色设置 =====")]
    public Color colorBg;
    public Color colorHeal;
    public Color colorDanger;
    public Color colorReduce;
    public Color colorIncrease;

    [Header("=====  进度设置 =====")]
	[Range(0,1)]
	public float progress = 0;
	
	private float _progress;
	
	[Header("=====  危险范围 =====")]
    public float dangerRange = 0.2f;

	private float _dangerFadeTime;

    void Start()
    {
        if (imageTop)
        {
            imageTop.color = colorHeal;
        }
        _progress = progress;
        UpdateBarState();
    }

    public void CheckLessHpFade()
	{
		if (progress <= dangerRange)
		{
			// The counter advances 2 per second and only its fraction is used. The factor rises
			// from 0 to 1 and back within each half second.
			_dangerFadeTime += Time.deltaTime * 2;
			float time = _dangerFadeTime % 1;
			imageBg.color = Color.LerpUnclamped(colorBg, colorDanger, (time > 0.5f ? (1 - time) : time) * 2);
		}
		else
		{
			// Outside the danger range, the background eases back to colorBg.
			imageBg.color = Color.LerpUnclamped(imageBg.color, colorBg, 10 * Time.deltaTime);
		}
	}

    public void UpdateBarState()
    {
        // Example: dropping from 0.8 to 0.5 shows bottom at 0.8 in colorReduce and top at 0.5.
        // Rising from 0.5 to 0.8 shows bottom at 0.8 in colorIncrease and top at 0.5, catching up.
        var increase = progress >= _progress;
        if (imageBottom)
        {
            imageBottom.fillAmount = increase ? progress : _progress;
            imageBottom.color = increase ? colorIncrease : colorReduce;
        }
        if (imageTop)
        {
            imageTop.fillAmount = increase ? _progress : progress;
        }
    }

	void Update()
	{
		// Within 0.01 the shown value snaps to the target, ending the otherwise endless Lerp tail.
		if (Mathf.Abs(progress - _progress) < 0.01f)
		{
			_progress = progress;
		} else
		{
			_progress = Mathf.Lerp(_progress, progress, Time.deltaTime * 2);
		}

        UpdateBarState();
        
		CheckLessHpFade();
	}
}
