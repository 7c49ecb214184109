/*
 * Blends this object's material colour between its starting colour and targetColor along
 * SineBase's wave. Wave values from −1 to 1 map to blend weights from 0 to 1.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MaterialSineColor : SineBase
{
    public Color targetColor = Color.red;
    public Color currentColor = Color.white;

    MeshRenderer meshRenderer;
    // Use this for initialization
    void Awake()
    {
        Init();

        meshRenderer = GetComponent<MeshRenderer>();
        currentColor = meshRenderer.material.color;

    }

    /// <summary>
    /// 基础属性的初始化
    /// </summary>
    public override void Init()
    {
        // magnitude is fixed at 1 so the wave spans −1..1; assigning it also re-rolls the random
        // extra on mag.
        magnitude = 1;
        initialValue = magnitude / 2;
        periodOffset = -period / 2;
        lastKnownValue = initialValue;
    }

    protected override void UpdateFromPhase(float value)
    {

        // A value of −1 gives currentColor and 1 gives targetColor; renderer.material is this
        // renderer's own material instance.
        meshRenderer.material.color = Color.Lerp(currentColor, targetColor, (value + 1) / 2);

    }
}
