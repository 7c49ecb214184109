// Stand-in for UnityEngine (not Unity): Time, coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal static double now;
        internal static double real;
        private static float s_DeltaTime;
        private static float s_TimeScale = 1f;

        public static float deltaTime => s_DeltaTime;

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        public static float realtimeSinceStartup => (float)real;

        internal static void Advance()
        {
            // deltaTime is always the fixed 1/60 s times timeScale, unlike Unity, where it is the
            // measured length of the last frame.
            s_DeltaTime = Step * s_TimeScale;
            now += s_DeltaTime;
            // real grows by one unscaled Step per frame, so realtimeSinceStartup counts simulated
            // frames at 60 per second rather than wall-clock time as in Unity.
            real += Step;
        }

        internal static void Reset()
        {
            now = 0.0;
            real = 0.0;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Internal and abstract, so only this assembly's WaitUntil can derive from it; Unity's
        /// CustomYieldInstruction exposes a public abstract keepWaiting that scripts override.
        /// </summary>
        internal abstract bool KeepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        internal override bool KeepWaiting => !m_Predicate();
    }

    // A running IEnumerator (with the routines it yielded, nested) stepped once per frame after Update.
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly object s_NextFrame = new object();
        internal readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Wait;
        private double m_Until;
        internal bool m_Done;
        internal int m_LastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Step()
        {
            m_LastFrame = Runtime.frameCount;
            while (!m_Done)
            {
                if (m_Wait is WaitForSeconds)
                {
                    if (Time.now + 1e-6 < m_Until)
                    {
                        return;
                    }
                }
                else if (m_Wait is CustomYieldInstruction custom)
                {
                    bool wait;
                    try
                    {
                        wait = custom.KeepWaiting;
                    }
                    catch (Exception e)
                    {
                        Runtime.LogException(e);
                        m_Done = true;
                        return;
                    }
                    if (wait)
                    {
                        return;
                    }
                }
                else if (m_Wait is Coroutine other)
                {
                    if (!other.m_Done && !other.m_Owner.m_Destroyed)
                    {
                        return;
                    }
                }
                // Otherwise "yield return null" (s_NextFrame) has waited its frame: we are called in a later one.
                m_Wait = null;
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Runtime.LogException(e);
                    m_Done = true;
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        m_Done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w)
                {
                    m_Until = Time.now + w.m_Seconds;
                    m_Wait = w;
                }
                else if (current is CustomYieldInstruction || current is Coroutine)
                {
                    m_Wait = current;
                }
                else
                {
                    m_Wait = s_NextFrame;
                }
                return;
            }
        }
    }
}
