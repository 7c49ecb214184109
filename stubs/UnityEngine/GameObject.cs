// Stand-in for UnityEngine (not Unity): GameObject (components, activation, hierarchy searches).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Kept;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            Init(name, false);
        }

        public GameObject(string name, params Type[] components)
        {
            Init(name, Array.IndexOf(components, typeof(RectTransform)) >= 0);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform))
                {
                    AddComponent(t);
                }
            }
        }

        private GameObject(string name, bool rect)
        {
            Init(name, rect);
        }

        // A bare object at the scene root (used by Instantiate: no components beyond the transform).
        internal static GameObject Create(string name, bool rect)
        {
            return new GameObject(name, rect);
        }

        private void Init(string name, bool rect)
        {
            m_Name = name;
            Transform tr = rect ? new RectTransform() : new Transform();
            tr.m_GameObject = this;
            m_Transform = tr;
            m_Components.Add(tr);
            Runtime.roots.Add(tr);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active)
                    {
                        return false;
                    }
                }
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_Active = value;
            bool after = activeInHierarchy;
            if (before != after)
            {
                Runtime.ActiveChanged(this, after);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // A Transform request returns the existing transform, and a RectTransform request
            // first converts it, where Unity adds no second Transform.
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform))
                {
                    MakeRect();
                }
                return m_Transform;
            }
            foreach (Type req in Runtime.RequiredTypes(type))
            {
                if (!req.IsAbstract && FindComponent(req) == null)
                {
                    AddComponent(req);
                }
            }
            if (Runtime.NeedsRect(type))
            {
                MakeRect();
            }
            Component c = (Component)Runtime.CreateInstance(type);
            Attach(c);
            Runtime.Fill(c, 0);
            if (c is MonoBehaviour b)
            {
                Runtime.Wake(b);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour b)
            {
                Runtime.behaviours.Add(b);
            }
            else if (c is ParticleSystem ps)
            {
                Runtime.particles.Add(ps);
            }
        }

        // Swaps the plain Transform for a RectTransform, keeping its place and values.
        internal void MakeRect()
        {
            Transform old = m_Transform;
            if (old is RectTransform)
            {
                return;
            }
            RectTransform rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            List<Transform> siblings = old.m_Parent != null ? old.m_Parent.m_Children : Runtime.roots;
            siblings[siblings.IndexOf(old)] = rt;
            m_Components[0] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Runtime.CollectInChildren(m_Transform, list);
            return list.ToArray();
        }
    }
}
