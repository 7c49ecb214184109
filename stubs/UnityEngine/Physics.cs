// Stand-in for UnityEngine (not Unity): Ray, RaycastHit and Physics (a world with no colliders).
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
            set { m_Direction = value.normalized; }
        }
    }

    public struct RaycastHit
    {
        private Vector3 m_Point;
        private Transform m_Transform;

        // Host side: the world has no colliders, so a test makes the hit a ray would give.
        internal RaycastHit(Vector3 point, Transform transform)
        {
            m_Point = point;
            m_Transform = transform;
        }

        public Vector3 point
        {
            get { return m_Point; }
            set { m_Point = value; }
        }

        public Transform transform => m_Transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
