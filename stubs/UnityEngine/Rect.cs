// Stand-in for UnityEngine (not Unity): Rect, an axis-aligned rectangle (x, y = min corner).
namespace UnityEngine
{
    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        /// <summary>
        /// The constructor is internal here, unlike Unity's public Rect(x, y, width, height), and x
        /// and y below are read-only and internal, where Unity's are public and settable.
        /// </summary>
        internal Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        internal float x => m_XMin;
        internal float y => m_YMin;

        public float width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); }
            set
            {
                m_XMin = value.x - m_Width / 2f;
                m_YMin = value.y - m_Height / 2f;
            }
        }

        public Vector2 min
        {
            get { return new Vector2(m_XMin, m_YMin); }
            set
            {
                // Keeps max where it is, as Unity does.
                float xMax = m_XMin + m_Width, yMax = m_YMin + m_Height;
                m_XMin = value.x;
                m_YMin = value.y;
                m_Width = xMax - m_XMin;
                m_Height = yMax - m_YMin;
            }
        }

        public Vector2 max
        {
            get { return new Vector2(m_XMin + m_Width, m_YMin + m_Height); }
            set
            {
                m_Width = value.x - m_XMin;
                m_Height = value.y - m_YMin;
            }
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_XMin, m_YMin, m_Width, m_Height);
        }
    }
}
