// Stand-in for UnityEngine (not Unity): Vector2, a 2D vector value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// No ==, != or / operators here. Unity defines them, and its == compares within a small
    /// tolerance.
    /// </summary>
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 one => new Vector2(1f, 1f);
        public static Vector2 right => new Vector2(1f, 0f);

        /// <summary>
        /// magnitude is internal here, but public in Unity.
        /// </summary>
        internal float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y);

        public static float SignedAngle(Vector2 from, Vector2 to)
        {
            double denominator = Math.Sqrt(((double)from.x * from.x + (double)from.y * from.y) * ((double)to.x * to.x + (double)to.y * to.y));
            if (denominator < 1e-15)
            {
                return 0f;
            }
            double dot = Math.Clamp(((double)from.x * to.x + (double)from.y * to.y) / denominator, -1.0, 1.0);
            float angle = (float)(Math.Acos(dot) * 180.0 / Math.PI);
            float sign = from.x * to.y - from.y * to.x >= 0f ? 1f : -1f;
            return angle * sign;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public bool Equals(Vector2 other)
        {
            return x.Equals(other.x) && y.Equals(other.y);
        }

        public override bool Equals(object other)
        {
            return other is Vector2 v && Equals(v);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }
}
