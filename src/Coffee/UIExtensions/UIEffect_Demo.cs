/*
 * Demo controller for UI event callbacks. It sets the global time scale, switches this
 * GameObject's Canvas between screen-space overlay and camera modes, and drives Animator panels
 * with the "Open", "Close" and "Capture" triggers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIEffect_Demo : MonoBehaviour
    {
        [SerializeField]
        private RectMask2D mask;

        private void Start()
        {
            // Unity's bool conversion skips a mask that is unassigned or destroyed.
            if (mask)
            {
                mask.enabled = true;
            }
        }

        public void SetTimeScale(float scale)
        {
            Time.timeScale = scale;
        }

        public void Open(Animator anim)
        {
            // The child image is captured before the panel is activated and its "Open" trigger is
            // set.
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.gameObject.SetActive(true);
            anim.SetTrigger("Open");
        }

        public void Close(Animator anim)
        {
            anim.SetTrigger("Close");
        }

        public void Capture(Animator anim)
        {
            anim.GetComponentInChildren<UIEffectCapturedImage>().Capture();
            anim.SetTrigger("Capture");
        }

        public void SetCanvasOverlay(bool isOverlay)
        {
            GetComponent<Canvas>().renderMode = isOverlay ? RenderMode.ScreenSpaceOverlay : RenderMode.ScreenSpaceCamera;
        }
    }
}
