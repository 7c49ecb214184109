/*
 * Applies SineBase's wave value as an offset to one chosen transform property: a local position
 * axis, uniform or per-axis local scale, or a local Euler angle. The value mode writes nothing and
 * only exposes the number through SineBase.value. Init captures the property's current value as
 * the base, and UpdateFromPhase writes base plus wave each frame. For position and rotation,
 * changes made elsewhere between frames are added to the base, so the oscillation rides on top of
 * outside movement.
 */
using UnityEngine;


[AddComponentMenu("Behavior/Sine")]
public class BhvSine : SineBase
{
    /// <summary>
    /// 变换类型
    /// </summary>
    public enum Movement
    {
        horizontal,//水平方向
        vertical,//垂直方向
        depth,//深度方向
        scale,//大小
        scaleX, //大小X方向
        scaleY, //大小Y方向
        scaleZ, //大小Z方向
        eulerX,//旋转轴按X旋转
        eulerY,//旋转轴按Y旋转
        eulerZ,//旋转轴按Z旋转
        /// <summary>
        /// The transform is left untouched; the wave is read through value or GetValue.
        /// </summary>
        value
    };
    /// <summary>
    /// 变换类型
    /// </summary>
    public Movement movement;
    /// <summary>
    /// 初始设置
    /// </summary>
    public override void Init()
    {
        // Runs from SineBase.Awake and from SetMovement, capturing the current state of the chosen
        // property as the base.
        switch (movement)
        {
            case Movement.horizontal:
                initialValue = transform.localPosition.x;
                break;
            case Movement.vertical:
                initialValue = transform.localPosition.y;
                break;
            case Movement.depth:
                initialValue = transform.localPosition.z;
                break;
            case Movement.scale:
                // Uniform scale takes x as the base for all three axes.
                initialValue = transform.localScale.x;
                break;
            case Movement.scaleX:
                initialValue = transform.localScale.x;
                break;
            case Movement.scaleY:
                initialValue = transform.localScale.y;
                break;
            case Movement.scaleZ:
                initialValue = transform.localScale.z;
                break;
            case Movement.eulerX:
                // These reads come back from Unity in the 0..360 range.
                initialValue = transform.localRotation.eulerAngles.x;
                break;
            case Movement.eulerY:
                initialValue = transform.localRotation.eulerAngles.y;
                break;
            case Movement.eulerZ:
                initialValue = transform.localRotation.eulerAngles.z;
                break;
            case Movement.value:
                initialValue = 0;
                break;
            default:
                print("Invalid sin movement type");
                break;
        }

        // lastKnownValue holds what was written last, so the next update can detect outside edits.
        lastKnownValue = initialValue;
        lastKnownValue2 = initialValue2;
    }

    /// <summary>
    /// Switching rebases on the new property; the previously driven property keeps its last written
    /// value.
    /// </summary>
    public void SetMovement(Movement m)
    {
        movement = m;
        Init();
    }

    /// <summary>
    /// 通过每帧传来的相位量进行值的确认
    /// </summary>
    /// <param name="value"></param>
    protected override void UpdateFromPhase(float value)
    {
        float v = value;
        switch (movement)
        {
            default:
                break;
            //水平方向
            case Movement.horizontal:
                // When the axis differs from what was written last frame, the base moves by the
                // same amount. For example, with base 2 and 2.5 written, if another script sets x
                // to 3.5, the base becomes 3 and x becomes 3+v.
                if (transform.localPosition.x != this.lastKnownValue)
                {
                    this.initialValue += (transform.localPosition.x - this.lastKnownValue);
                }
                transform.localPosition = new Vector3(initialValue + v, transform.localPosition.y, transform.localPosition.z);
                // Stores what was actually written for the next frame's comparison.
                lastKnownValue = transform.localPosition.x;
                break;
            //垂直方向
            case Movement.vertical:
                if (transform.localPosition.y != this.lastKnownValue)
                {
                    this.initialValue += (transform.localPosition.y - this.lastKnownValue);
                }
                transform.localPosition = new Vector3(transform.localPosition.x, initialValue + v, transform.localPosition.z);
                lastKnownValue = transform.localPosition.y;
                break;
            //深度方向
            case Movement.depth:
                if (transform.localPosition.z != this.lastKnownValue)
                {
                    this.initialValue += (transform.localPosition.z - this.lastKnownValue);
                }
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, initialValue + v);
                lastKnownValue = transform.localPosition.z;
                break;
            //各个方向大小
            case Movement.scale:
                // Scale modes do not track outside edits, so other changes to scale are
                // overwritten each frame.
                float s = initialValue + v;
                transform.localScale = new Vector3(s, s, s);
                break;
            case Movement.scaleX:
                transform.localScale = new Vector3(initialValue + v, transform.localScale.y, transform.localScale.z);
                break;

            case Movement.scaleY:
                transform.localScale = new Vector3(transform.localScale.x, initialValue + v, transform.localScale.z);
                break;

            case Movement.scaleZ:
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, initialValue + v);
                break;
            //轴线旋转叠加
            case Movement.eulerX:
                if (transform.localEulerAngles.x != lastKnownValue)
                {
                    this.initialValue += (transform.localEulerAngles.x - lastKnownValue);
                }
                float f = initialValue + v;

                // Folds f into −90..90. For f=100: 100 % 180 is 100, which is above 90, so f
                // becomes −80. For f=−100: the remainder stays −100, which is below −90, so f
                // becomes 80.
                f %= 180;
                if (f > 90)
                    f -= 180;
                else if (f < -90)
                    f += 180;
                Vector3 euler = new Vector3(f, transform.localEulerAngles.y, transform.localEulerAngles.z);
                transform.localEulerAngles = euler;

                // The angle is read back after assignment, so next frame's comparison uses Unity's
                // stored form rather than f.
                lastKnownValue = transform.localEulerAngles.x;
                break;

            case Movement.eulerY:
                if (transform.localEulerAngles.y != this.lastKnownValue)
                {
                    this.initialValue += (transform.localEulerAngles.y - this.lastKnownValue);
                }

                // Y and Z are written without wrapping.
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, initialValue + v, transform.localEulerAngles.z);
                lastKnownValue = transform.localEulerAngles.y;
                break;
            case Movement.eulerZ:
                if (transform.localEulerAngles.z != this.lastKnownValue)
                {
                    this.initialValue += (transform.localEulerAngles.z - this.lastKnownValue);
                }
                transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, initialValue + v);
                lastKnownValue = transform.localEulerAngles.z;
                break;

        }
    }
}
