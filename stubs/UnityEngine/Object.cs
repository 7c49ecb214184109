// Stand-in for UnityEngine (not Unity): Object (names, ids, null semantics, Destroy, Instantiate) and ScriptableObject.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        internal readonly int m_InstanceId = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c && c.m_GameObject != null)
                {
                    c.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public int GetInstanceID()
        {
            return m_InstanceId;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        /// <summary>
        /// Unlike Unity, whose Equals treats a destroyed object as equal to null, this compares
        /// references only, so a destroyed object's Equals(null) is false even though == null is
        /// true.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Runtime.pendingDestroy.Add((obj, Time.now + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Runtime.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (!IsNull(go))
            {
                Transform root = go.m_Transform;
                while (root.m_Parent != null)
                {
                    root = root.m_Parent;
                }
                root.m_GameObject.m_Kept = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (T)Runtime.Clone(original);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Runtime.CreateInstance(typeof(T));
            Runtime.Fill(so, 0);
            Runtime.Send(so, "Awake");
            Runtime.Send(so, "OnEnable");
            return so;
        }
    }
}
