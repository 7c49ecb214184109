// Small replacement of DOTween written for this project (not DOTween): the static entry point and the frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        public static DG.Tweening.Sequence Sequence()
        {
            var s = new DG.Tweening.Sequence();
            Add(s);
            return s;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Make(null, duration, () => start = getter(), p => setter(start + (endValue - start) * p));
        }

        /// <summary>
        /// Only a tween's id, as set by SetId, is compared here; DOTween also matches tweens by
        /// their target, so passing a Transform whose tweens were given no id kills none of them in
        /// this stub.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (var t in Active().ToArray())
            {
                if (t.killed || t.parent != null || !Equals(t.id, targetOrId)) continue;
                End(t, complete);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Like Kill, this checks only the id and not the target, as DOTween does.
        /// </summary>
        public static bool IsTweening(object targetOrId)
        {
            return Active().Exists(t => !t.killed && t.parent == null && Equals(t.id, targetOrId));
        }

        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (var t in Active().ToArray())
            {
                if (t.killed || t.parent != null) continue;
                End(t, complete);
                count++;
            }
            return count;
        }

        // A tween over one value, registered with the runner.
        internal static Tweener Make(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            var t = new ValueTweener { target = target, duration = duration, startup = startup, apply = apply };
            Add(t);
            return t;
        }

        static void Add(Tween t)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        // The live tweens; those of a destroyed runner (Host.Reset) are dropped.
        static List<Tween> Active()
        {
            if (runner == null) tweens.Clear();
            tweens.RemoveAll(t => t.killed || t.parent != null);
            return tweens;
        }

        static void End(Tween t, bool complete)
        {
            if (complete && !t.TargetLost())
            {
                t.Complete();
                if (t.killed) return;
                t.killed = true;
                t.onComplete?.Invoke();
            }
            t.killed = true;
        }

        // Called by the runner every frame with the scaled frame time.
        internal static void Step(float deltaTime)
        {
            foreach (var t in Active().ToArray())
            {
                if (t.killed || t.parent != null) continue;
                if (t.TargetLost())
                {
                    t.killed = true;
                    continue;
                }
                t.elapsed += deltaTime;
                bool done;
                try
                {
                    done = t.Goto(t.elapsed);
                }
                catch
                {
                    t.killed = true;
                    throw;
                }
                if (done && !t.killed)
                {
                    t.killed = true;
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    // Hidden driver object: advances every tween on the engine's frames.
    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
