//游戏全局事件中心
namespace TelbeNex
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// String-keyed event bus. Listeners of different arities under one name are kept apart by
    /// their delegate type; a dispatch reaches only the listeners of its own type.
    /// </summary>
    public static class GlobalEvent
    {
        /// <summary>
        /// Maps each event name to its listeners in registration order; one list may hold Action,
        /// Action&lt;T&gt; and Action&lt;T1,T2&gt; entries side by side.
        /// </summary>
        private static Dictionary<string, List<Delegate>> mListeners = new Dictionary<string, List<Delegate>>();

        public static void Addlistener(string eventName, Action handler)
        {
            Add(eventName, handler);
        }

        public static void Addlistener<T>(string eventName, Action<T> handler)
        {
            Add(eventName, handler);
        }

        public static void Addlistener<T1, T2>(string eventName, Action<T1, T2> handler)
        {
            Add(eventName, handler);
        }

        public static void Removelistener(string eventName, Action handler)
        {
            Remove(eventName, handler);
        }

        public static void Removelistener<T>(string eventName, Action<T> handler)
        {
            Remove(eventName, handler);
        }

        public static void Removelistener<T1, T2>(string eventName, Action<T1, T2> handler)
        {
            Remove(eventName, handler);
        }

        /// <summary>
        /// A listener runs only when its delegate type matches exactly. For example, a handler
        /// added with Addlistener&lt;int&gt;("score", f) gets Dispatcher("score", 5) but not
        /// Dispatcher&lt;long&gt;("score", 5); unmatched listeners are skipped silently.
        /// </summary>
        public static void Dispatcher(string eventName)
        {
            foreach (var handler in Listeners(eventName))
            {
                (handler as Action)?.Invoke();
            }
        }

        public static void Dispatcher<T>(string eventName, T arg)
        {
            foreach (var handler in Listeners(eventName))
            {
                (handler as Action<T>)?.Invoke(arg);
            }
        }

        public static void Dispatcher<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            foreach (var handler in Listeners(eventName))
            {
                (handler as Action<T1, T2>)?.Invoke(arg1, arg2);
            }
        }

        /// <summary>
        /// Null handlers are ignored; the same handler added twice is kept twice and runs twice per
        /// dispatch.
        /// </summary>
        private static void Add(string eventName, Delegate handler)
        {
            if (handler == null)
            {
                return;
            }

            if (!mListeners.TryGetValue(eventName, out var list))
            {
                list = new List<Delegate>();
                mListeners[eventName] = list;
            }

            list.Add(handler);
        }

        /// <summary>
        /// An unknown name is ignored; List.Remove drops only the first equal entry, and an emptied
        /// list stays in the dictionary.
        /// </summary>
        private static void Remove(string eventName, Delegate handler)
        {
            if (mListeners.TryGetValue(eventName, out var list))
            {
                list.Remove(handler);
            }
        }

        //派发时取快照，监听者可以在派发中移除自己
        private static Delegate[] Listeners(string eventName)
        {
            // A listener added during a dispatch is not in the copy, so it is first called on the
            // next dispatch.
            return mListeners.TryGetValue(eventName, out var list) ? list.ToArray() : new Delegate[0];
        }
    }
}
