// Stand-in for UnityEngine (not Unity): Vector2Int, a 2D integer vector value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only + is defined here. Unity's Vector2Int also has -, *, == and != operators.
    /// </summary>
    public struct Vector2Int : IEquatable<Vector2Int>
    {
        [SerializeField]
        private int m_X;
        [SerializeField]
        private int m_Y;

        public Vector2Int(int x, int y)
        {
            m_X = x;
            m_Y = y;
        }

        public int x
        {
            get { return m_X; }
            set { m_X = value; }
        }

        public int y
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        public static Vector2Int zero => new Vector2Int(0, 0);
        public static Vector2Int up => new Vector2Int(0, 1);
        public static Vector2Int down => new Vector2Int(0, -1);
        public static Vector2Int left => new Vector2Int(-1, 0);
        public static Vector2Int right => new Vector2Int(1, 0);

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.m_X + b.m_X, a.m_Y + b.m_Y);

        public bool Equals(Vector2Int other)
        {
            return m_X == other.m_X && m_Y == other.m_Y;
        }

        public override bool Equals(object other)
        {
            return other is Vector2Int v && Equals(v);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(m_X, m_Y);
        }

        public override string ToString()
        {
            return "(" + m_X + ", " + m_Y + ")";
        }
    }
}
