// Stand-in for UnityEngine (not Unity): Component, Behaviour and MonoBehaviour.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.m_Transform;

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            Runtime.CollectInChildren(m_GameObject.m_Transform, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_GameObject.m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    T found = t.m_GameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            Runtime.SendMessage(m_GameObject, methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Runtime.SendMessage(m_GameObject, methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour b && !m_Destroyed)
                {
                    if (value)
                    {
                        Runtime.Wake(b);
                    }
                    else
                    {
                        Runtime.Sleep(b);
                    }
                }
            }
        }

        /// <summary>
        /// Internal here, so it cannot be read outside this assembly, whereas Unity's
        /// Behaviour.isActiveAndEnabled is public.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableSent;
        internal bool m_Queued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Runtime.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Runtime.invokes.Add(new Runtime.InvokeEntry { owner = this, method = methodName, time = Time.now + time });
        }

        public void CancelInvoke(string methodName)
        {
            Runtime.invokes.RemoveAll(e => e.owner == (object)this && e.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
