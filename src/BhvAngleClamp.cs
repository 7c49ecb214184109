/*
 * Keeps chosen local Euler angles of this object inside configured ranges each frame, after other
 * scripts have rotated it. Each enabled ClampData entry converts its axis to a signed angle with
 * WrapAngle and clamps it to [clampStart, clampEnd]. The result goes back into one Euler vector
 * that is applied once at the end.
 */
using System;
using UnityEngine;

public class BhvAngleClamp : MonoBehaviour
{
    /// <summary>
    /// Any value other than Y or X is handled as Z.
    /// </summary>
    public enum ClampAxis
    {
        Y,
        X,
        Z,
    }

    [Serializable]
    public class ClampData
    {
        public ClampAxis axis;
        /// <summary>
        /// Limits are signed degrees as produced by WrapAngle, e.g. -30 to 30 rather than 330 to
        /// 30.
        /// </summary>
        public float clampStart;
        public float clampEnd;
        public bool enable = true;
    }

    public ClampData[] clampData;

    /// <summary>
    /// Maps an angle in [0, 360) to the signed range (-180, 180]: 270 becomes -90, while 90, 0 and
    /// 180 stay as they are.
    /// </summary>
    public float WrapAngle(float value)
    {
        float v = (value - 180);
        if(v > 0)
        {
            return v - 180;
        }
        return v + 180;
    }

    /// <summary>
    /// Runs after Update so the clamp applies to the final rotation this frame. Entries whose
    /// enable is false are skipped.
    /// </summary>
    void LateUpdate()
    {
        Vector3 euler = transform.localEulerAngles;

        // Entries run in array order and read the already clamped vector, so two entries on one
        // axis both apply.
        for (int i = 0; i < clampData.Length; i++)
        {
            var data = clampData[i];
            if (!data.enable) continue;
            var axis = data.axis;
            var clampStart = data.clampStart;
            var clampEnd = data.clampEnd;

            //分轴
            switch (axis)
            {
                case ClampAxis.Y:
                    {
                        var value = WrapAngle(euler.y);
                        if (value > clampEnd)
                            value = clampEnd;
                        if (value < clampStart)
                            value = clampStart;

                        euler.y = value;
                        break;
                    }
                case ClampAxis.X:
                    {
                        var value = WrapAngle(euler.x);
                        if (value > clampEnd)
                            value = clampEnd;
                        if (value < clampStart)
                            value = clampStart;

                        euler.x = value;
                        break;
                    }
                default:
                    {
                        var value = WrapAngle(euler.z);
                        if (value > clampEnd)
                            value = clampEnd;
                        if (value < clampStart)
                            value = clampStart;

                        euler.z = value;
                        break;
                    }
            }
        }

        transform.localEulerAngles = euler;
    }
}
