// Small replacement of DOTween written for this project (not DOTween): tweens, sequences and easing.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only part of DOTween's Ease list exists here, so code that names another value such as
    /// OutCubic does not compile against this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        OutExpo,
        InBack,
        OutBack,
        InOutBack
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    internal static class Easing
    {
        const float c1 = 1.70158f;
        const float c2 = c1 * 1.525f;

        // Eased progress for a linear progress t in 0..1; unknown values ease as OutQuad.
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
                case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InBack: return (c1 + 1f) * t * t * t - c1 * t * t;
                case Ease.OutBack:
                    {
                        float u = t - 1f;
                        return 1f + (c1 + 1f) * u * u * u + c1 * u * u;
                    }
                case Ease.InOutBack:
                    {
                        float u = 2f * t;
                        if (t < 0.5f) return u * u * ((c2 + 1f) * u - c2) / 2f;
                        u -= 2f;
                        return (u * u * ((c2 + 1f) * u + c2) + 2f) / 2f;
                    }
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal object id;
        internal float delay;
        internal int loops = 1;             // -1 = forever
        internal Ease ease = Ease.OutQuad;
        internal float duration;            // one loop, delay excluded
        internal UnityEngine.Object target; // the object the tween changes (none for DOTween.To and sequences)
        internal float elapsed;             // top-level tweens: seconds since creation
        internal bool started;              // start values captured (after the delay)
        internal bool killed;
        internal Tween parent;              // the sequence owning this tween, if any
        internal int completedLoops;

        internal bool Dead => killed || (parent != null && parent.Dead);

        // Length of the tween inside a sequence: delay plus every loop.
        internal float Span => delay + duration * Math.Max(loops, 1);

        internal virtual bool TargetLost()
        {
            return (object)target != null && target == null;
        }

        internal abstract void Startup();

        // Shows the state at `t` seconds into the current loop (end = the loop's last state).
        internal abstract void Render(float t, bool end);

        // A new loop begins.
        internal virtual void Restart()
        {
        }

        // Back to the start state (a looping parent sequence begins again).
        internal virtual void Rewind()
        {
            completedLoops = 0;
        }

        // Moves to `time` seconds after the tween was placed (delay included); true once every loop is done.
        internal bool Goto(float time)
        {
            if (time < delay) return false;
            if (!started)
            {
                started = true;
                Startup();
            }
            float local = time - delay;
            if (duration <= 0f || (loops >= 0 && local >= duration * loops - 0.00001f))
            {
                for (; completedLoops < Math.Max(loops, 1) - 1; completedLoops++)
                {
                    Render(duration, true);
                    if (Dead) return false;
                    Restart();
                }
                Render(duration, true);
                return true;
            }
            int loop = (int)(local / duration);
            for (; completedLoops < loop; completedLoops++)
            {
                Render(duration, true);
                if (Dead) return false;
                Restart();
            }
            Render(local - loop * duration, false);
            return false;
        }

        // Jumps to the end (DOTween.Kill(id, true)).
        internal void Complete()
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            Render(duration, true);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tweener over one value: startup captures the start, apply sets the value at an eased progress.
    internal sealed class ValueTweener : Tweener
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup()
        {
            startup();
        }

        internal override void Render(float t, bool end)
        {
            apply(end ? 1f : Easing.Evaluate(ease, duration > 0f ? t / duration : 1f));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) apply(0f);
        }
    }

    public sealed class Sequence : Tween
    {
        class Entry
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        readonly List<Entry> entries = new List<Entry>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            Add(new Entry { position = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.Span);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Entry { position = duration, callback = callback });
            return this;
        }

        void Add(Entry e)
        {
            int i = entries.Count;
            while (i > 0 && entries[i - 1].position > e.position) i--;
            entries.Insert(i, e);
        }

        internal override bool TargetLost()
        {
            return entries.Exists(e => e.tween != null && e.tween.TargetLost());
        }

        internal override void Startup()
        {
        }

        internal override void Render(float t, bool end)
        {
            if (!end && duration > 0f) t = Easing.Evaluate(ease, t / duration) * duration;
            foreach (var e in entries.ToArray())
            {
                if (Dead) return;
                if (e.done || (!end && t < e.position)) continue;
                if (e.callback != null)
                {
                    e.done = true;
                    e.callback();
                }
                else if (e.tween.Goto(end ? float.MaxValue : t - e.position))
                {
                    e.done = true;
                    e.tween.onComplete?.Invoke();
                }
            }
        }

        internal override void Restart()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                entries[i].done = false;
                entries[i].tween?.Rewind();
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            Restart();
        }
    }
}
