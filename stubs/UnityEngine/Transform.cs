// Stand-in for UnityEngine (not Unity): Transform hierarchy and maths, RectTransform, RectTransformUtility.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// <summary>
        /// This is internal here, whereas Unity's lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value, Vector3.up); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromToRotation(Vector3.up, value); }
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount => m_Children.Count;

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        /// <summary>
        /// This is internal here, whereas Unity's InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return Vector3.Divide(Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition), m_LocalScale);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAtPoint(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAtPoint(worldPosition, Vector3.up);
        }

        private void LookAtPoint(Vector3 point, Vector3 worldUp)
        {
            Vector3 dir = point - position;
            // Turns only when the gap has a direction: normalized's own zero test, so the two agree.
            if (dir.normalized.magnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        private static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float dot = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
            Vector3 axis = Vector3.Cross(a, b);
            if (axis.magnitude < 1e-6f)
            {
                if (dot > 0f)
                {
                    return Quaternion.identity;
                }
                axis = Vector3.Cross(a, System.Math.Abs(a.x) < 0.9f ? Vector3.right : Vector3.up);
            }
            return Quaternion.AngleAxis((float)(System.Math.Acos(dot) * 180.0 / System.Math.PI), axis);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (Object.IsNull(parent))
            {
                parent = null;
            }
            if (parent == (object)m_Parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (t == (object)this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            bool before = m_GameObject.activeInHierarchy;
            Siblings().Remove(this);
            m_Parent = parent;
            Siblings().Add(this);
            if (parent != null)
            {
                m_GameObject.m_Kept = false;
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = parent == null ? ws : Vector3.Divide(ws, parent.lossyScale);
            }
            bool after = m_GameObject.activeInHierarchy;
            if (before != after)
            {
                Runtime.ActiveChanged(m_GameObject, after);
            }
        }

        internal List<Transform> Siblings()
        {
            return m_Parent != null ? m_Parent.m_Children : Runtime.roots;
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.m_GameObject.m_Name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = Siblings();
            list.Remove(this);
            list.Add(this);
        }

        // Live by index, as Unity's: children removed during the loop shift the rest.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }
    }

    // Anchors are collapsed at the parent's pivot: localPosition is the pivot's offset from it.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta;
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        /// <summary>
        /// The rect is always sizeDelta placed around the pivot; in Unity, sizeDelta equals the
        /// rect's size only when the anchors meet at one point.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

        public Vector2 offsetMin
        {
            get { return new Vector2(m_LocalPosition.x - m_Pivot.x * m_SizeDelta.x, m_LocalPosition.y - m_Pivot.y * m_SizeDelta.y); }
            set
            {
                Vector2 max = offsetMax;
                SetEdges(value, max);
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 min = offsetMin;
                return new Vector2(min.x + m_SizeDelta.x, min.y + m_SizeDelta.y);
            }
            set
            {
                Vector2 min = offsetMin;
                SetEdges(min, value);
            }
        }

        private void SetEdges(Vector2 min, Vector2 max)
        {
            m_SizeDelta = new Vector2(max.x - min.x, max.y - min.y);
            m_LocalPosition = new Vector3(min.x + m_Pivot.x * m_SizeDelta.x, min.y + m_Pivot.y * m_SizeDelta.y, m_LocalPosition.z);
        }

        // The four corners in world (= screen) space: bottom-left, top-left, top-right, bottom-right.
        internal Vector3[] WorldCorners()
        {
            Rect r = rect;
            return new Vector3[]
            {
                TransformPoint(new Vector3(r.x, r.y, 0f)),
                TransformPoint(new Vector3(r.x, r.y + r.height, 0f)),
                TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f)),
                TransformPoint(new Vector3(r.x + r.width, r.y, 0f)),
            };
        }

        // Screen point inside the (possibly rotated) rect, tested on the four projected corners.
        internal bool ContainsScreenPoint(Vector2 p)
        {
            Vector3[] c = WorldCorners();
            int sign = 0;
            for (int i = 0; i < 4; i++)
            {
                Vector3 a = c[i], b = c[(i + 1) % 4];
                float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
                if (System.Math.Abs(cross) < 1e-6f)
                {
                    continue;
                }
                int s = cross > 0f ? 1 : -1;
                if (sign != 0 && s != sign)
                {
                    return false;
                }
                sign = s;
            }
            float area = (c[2].x - c[0].x) * (c[3].y - c[1].y) - (c[2].y - c[0].y) * (c[3].x - c[1].x);
            return sign != 0 && System.Math.Abs(area) > 1e-6f;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera argument is ignored and the result is always true: the screen point is taken
        /// as a world point at the rect's depth and mapped into local space. Unity casts a ray
        /// through the camera onto the rect's plane and returns false when the ray misses that
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
