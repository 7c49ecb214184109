/*
 * Provides a singleton hub of string-keyed events, marked obsolete in favour of GlobalEvent. It
 * keeps two independent tables: one for parameterless events and one for events that carry an
 * EventData of up to five boxed values. The same key can exist in both, and the overload chosen
 * for Emit, On or Off decides which table is used. On creates an entry on first subscription,
 * while Emit and Off only log a warning for keys never subscribed. Remove drops a key from both
 * tables, and Init and ClearAll empty both, discarding every listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using VelbeTec;

namespace TelbeNex
{
    //消息事件管理中心
    [Obsolete(" Use GlobalEvent instad of MessageCenter!")]
    public class MessageCenter : Singleton<MessageCenter>
    {
        public class CommonEvent : UnityEvent { }

        public class CommonEventWithData : UnityEvent<EventData> { }


        private Dictionary<string, CommonEvent> mDicEvents0 = new Dictionary<string, CommonEvent>();


        private Dictionary<string, CommonEventWithData> mDicEvents1 = new Dictionary<string, CommonEventWithData>();


        /// <summary>
        /// As a struct it is copied when passed, so SetData must be called on the variable that is
        /// later handed to Emit.
        /// </summary>
        public struct EventData
        {
            private object param0;
            private object param1;
            private object param2;
            private object param3;
            private object param4;

            public void SetData(object p0, object p1, object p2, object p3, object p4)
            {
                param0 = p0;
                param1 = p1;
                param2 = p2;
                param3 = p3;
                param4 = p4;
            }

            /// <summary>
            /// Any id outside 0 to 4 falls back to the first value; for example, id 7 returns
            /// param0.
            /// </summary>
            private object GetObject(int id)
            {
                switch (id)
                {
                    case 0:
                        return param0;
                    case 1:
                        return param1;
                    case 2:
                        return param2;
                    case 3:
                        return param3;
                    case 4:
                        return param4;
                    default:
                        return param0;
                }
            }


            public string CorventToString(int id)
            {
                // A null slot yields an empty string; the numeric and boolean conversions give 0
                // or false for null.
                return Convert.ToString(GetObject(id));
            }

            public int CorventToInt(int id)
            {
                // Convert rounds fractional values half to even, so 2.5 becomes 2, and a
                // non-numeric string throws.
                return Convert.ToInt32(GetObject(id));
            }

            public float CorventToFloat(int id)
            {
                return Convert.ToSingle(GetObject(id));
            }

            public bool CorventToBool(int id)
            {
                return Convert.ToBoolean(GetObject(id));
            }
        }


        public void Init()
        {
            // Clearing both tables drops every listener registered so far.
            ClearAll();
        }

        private CommonEvent GetAddAction0(string key)
        {
            // Subscribing creates the entry, which is why only keys that have been subscribed to
            // are known to Emit and Off.
            if (!mDicEvents0.ContainsKey(key))
            {
                mDicEvents0.Add(key, new CommonEvent());
            }
            return mDicEvents0[key];
        }
        private CommonEventWithData GetAddAction1(string key)
        {
            if (!mDicEvents1.ContainsKey(key))
            {
                mDicEvents1.Add(key, new CommonEventWithData());
            }
            return mDicEvents1[key];
        }

        //触发事件--带有数据模式
        public void Emit(string key, EventData param)
        {
            // Only listeners added through the EventData overload of On are reached; a key
            // subscribed only without data still logs this warning.
            if (mDicEvents1.ContainsKey(key))
            {
                mDicEvents1[key].Invoke(param);
            }
            else
            {
                Debug.LogWarning("[emit]没有这个定义的事件:" + key);

            }
        }

        //触发事件--无数据模式
        public void Emit(string key)
        {
            if (mDicEvents0.ContainsKey(key))
            {
                mDicEvents0[key].Invoke();
            }
            else
            {
                Debug.LogWarning("[emit]没有这个定义的事件:" + key);

            }
        }

        //监听事件--基础模式
        public void On(string key, UnityAction attachEvent)
        {
            GetAddAction0(key).AddListener(attachEvent);
        }

        //监听事件--带参数模式
        public void On(string key, UnityAction<EventData> attachEvent)
        {
            GetAddAction1(key).AddListener(attachEvent);
        }


        //移除监听事件--无参数模式
        public void Off(string key, UnityAction attachEvent)
        {
            // The entry stays even after its last listener is removed, so later Emit calls on this
            // key invoke nothing and log no warning.
            if (mDicEvents0.ContainsKey(key))
            {
                mDicEvents0[key].RemoveListener(attachEvent);
            }
            else
            {
                Debug.LogWarning("[off]没有这个定义的事件:" + key);
            }

        }
        //移除监听事件--带参数模式
        public void Off(string key, UnityAction<EventData> attachEvent)
        {
            if (mDicEvents1.ContainsKey(key))
            {
                mDicEvents1[key].RemoveListener(attachEvent);
            }
            else
            {
                Debug.LogWarning("[off]没有这个定义的事件:" + key);
            }

        }

        /// <summary>
        /// Removes the key from both tables, discarding its listeners of both kinds.
        /// </summary>
        public void Remove(string key)
        {
            if (mDicEvents0.ContainsKey(key))
            {
                mDicEvents0.Remove(key);
            }

            if (mDicEvents1.ContainsKey(key))
            {
                mDicEvents1.Remove(key);
            }

        }

        public void ClearAll()
        {
            mDicEvents0.Clear();
            mDicEvents1.Clear();
        }
    }
}
