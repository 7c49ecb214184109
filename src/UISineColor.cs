/*
 * Drives a Graphic's color between currentColor and targetColor from the sine value that SineBase
 * passes to UpdateFromPhase.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 正弦变色器
/// </summary>
[RequireComponent(typeof(Graphic))]
[AddComponentMenu("UI/UISineColor")]
public class UISineColor : SineBase
{
    public Graphic graphic;

    public Color targetColor = Color.red;
    public Color currentColor = Color.white;

    void Awake()
    {
        Init();
        graphic = GetComponent<Graphic>();
    }

	public override void Init()
	{
        magnitude = 1;
        initialValue = magnitude / 2.0f;
        periodOffset = -period / 2.0f;
        lastKnownValue = initialValue;
	}

	protected override void UpdateFromPhase(float value)
    {
        // Maps the phase value from -1..1 onto 0..1, so -1 gives currentColor, 0 the midpoint and
        // 1 targetColor.
        graphic.color = Color.Lerp(currentColor, targetColor, (value+ 1) / 2.0f);
    }

}
