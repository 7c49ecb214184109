// Stand-in for UnityEngine (not Unity): Input, the mouse/device state (set by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Host side: the engine's frame loop and pointer commands write these.
        internal static Vector3 mousePositionValue;
        internal static Vector3 accelerationValue;
        internal static bool[] held = new bool[3];
        internal static bool[] down = new bool[3];
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition => mousePositionValue;

        public static Vector3 acceleration => accelerationValue;

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < held.Length && held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < down.Length && down[button];
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }
}
