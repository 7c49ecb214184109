/*
 * Keeps this object on the leading edge of a Slider's fill every frame, in edit mode as well as
 * play mode. It moves the object only along the slider's axis and leaves the other coordinates as
 * they are.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// slider的标线，用于驱动道具等组件
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("UI/Behavior/SliderPin")]
public class UISliderPin : MonoBehaviour
{

    public Slider slider;

    void Update()
    {
        if (!slider)
        {
            return;
        }


        switch (slider.direction)
        {
            case Slider.Direction.LeftToRight:
                // Treats fillRect.position as the fill's center and adds half the width to reach
                // its right edge. For example, center x 100 with width 40 puts the pin at 120.
                float rightX = slider.fillRect.position.x + slider.fillRect.rect.width / 2;
                this.transform.position = new Vector3(rightX, this.transform.position.y, this.transform.position.z);
                break;
            case Slider.Direction.RightToLeft:
                // In the mirror case the fill grows leftward, so the edge lies half the width to
                // the left of center.
                float leftX = slider.fillRect.position.x - slider.fillRect.rect.width / 2;
                this.transform.position = new Vector3(leftX, this.transform.position.y, this.transform.position.z);
                break;
            case Slider.Direction.BottomToTop:
                float topY = slider.fillRect.position.y + slider.fillRect.rect.height / 2;
                this.transform.position = new Vector3(this.transform.position.x, topY, this.transform.position.z);
                break;
            case Slider.Direction.TopToBottom:
                float bottomY = slider.fillRect.position.y - slider.fillRect.rect.height / 2;
                this.transform.position = new Vector3(this.transform.position.x, bottomY, this.transform.position.z);
                break;
        }//endswitch

    }
}
