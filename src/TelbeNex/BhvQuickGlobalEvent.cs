/*
 * Lets inspector-configured objects react to string messages sent through GlobalEvent. Emit sends
 * a message on a channel named by a fixed prefix plus a tag, and each enabled component listens on
 * that prefix plus its own eventTag. When a message arrives, the component invokes the UnityEvent
 * mapped to that exact message text; text with no mapping is ignored.
 */
namespace TelbeNex
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using System.Collections.Generic;

    /// <summary>
    /// 快速对象事件绑定器，用于方便地让某个对象回应指定的事件（以消息的形式）
    /// </summary>
    public class BhvQuickGlobalEvent : MonoBehaviour
    {
        /// <summary>
        /// 事件的名称
        /// </summary>
        static string EVENT_NAME = "_MonoBehaviourMsg_";

        /// <summary>
        /// 事件通知的标签
        /// </summary>
        [Tooltip("事件通知标签,用于区分不同事件的情况")]
        public string eventTag = "";



        [Serializable]
        public struct MsgHandle
        {
            public string message;
            public UnityEvent events;
        }

        public MsgHandle[] msgHandles;     //监听事件消息

        Dictionary<string, UnityEvent> dicHandles = new Dictionary<string, UnityEvent>();//消息处理方式，消息转化为字典


        void Awake()
        {
            //初始化字典
            for (int i = 0; i < msgHandles.Length; i++)
            {
                MsgHandle msgHandle = msgHandles[i];
                // Dictionary.Add throws on a repeated key, so each message may appear only once in
                // msgHandles.
                dicHandles.Add(msgHandle.message, msgHandle.events);
            }
        }


        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message">发送的消息</param>
        public static void Emit(string message, string tag = "")
        {
            // For example, Emit("open", "ui") reaches only components whose eventTag is "ui", and
            // among those only ones with an "open" handle react.
            GlobalEvent.Dispatcher<string>(EVENT_NAME + tag, message);
        }

        //监听消息
        void OnEnable()
        {
            // Listening is limited to the enabled period; eventTag should change only while the
            // component is disabled, because removal rebuilds the channel name from its current
            // value.
            GlobalEvent.Addlistener<string>(EVENT_NAME + eventTag, OnMessageReceive);
        }

        //监听消息
        void OnDisable()
        {
            GlobalEvent.Removelistener<string>(EVENT_NAME + eventTag, OnMessageReceive);
        }

        void OnMessageReceive(object _message)
        {
            // The payload must be a string or the cast throws.
            string message = (string)_message;

            if (dicHandles.ContainsKey(message))
            {
                dicHandles[message].Invoke();
            }
        }


        void OnDestroy()
        {
            dicHandles.Clear();
        }

    }
}
