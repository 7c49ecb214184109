// Plain stand-in for a UI effect package's screen capture component (not the package): there is no renderer, so it prints.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIEffectCapturedImage : MonoBehaviour
    {
        public void Capture()
        {
            Debug.Log("[UIEffect] captured");
        }
    }
}
