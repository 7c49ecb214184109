// Small replacement of DOTween written for this project (not DOTween): settings and shortcut extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// No LoopType argument exists here, so each loop restarts from the start values, as in
        /// DOTween's default LoopType.Restart.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Make(target, duration, () => start = get(), p => set(start + (endValue - start) * p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = target.localPosition.x, p =>
            {
                var v = target.localPosition;
                v.x = start + (endValue - start) * p;
                target.localPosition = v;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = target.localPosition.y, p =>
            {
                var v = target.localPosition;
                v.y = start + (endValue - start) * p;
                target.localPosition = v;
            });
        }

        // Euler-space rotation; Fast takes the short way round on each axis, FastBeyond360 the full difference.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 delta = Vector3.zero;
            return DOTween.Make(target, duration, () =>
            {
                start = target.localEulerAngles;
                delta = endValue - start;
                if (mode == RotateMode.Fast) delta = new Vector3(Wrap(delta.x), Wrap(delta.y), Wrap(delta.z));
            }, p => target.localEulerAngles = start + delta * p);
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);
        }

        // Swings vibrato half-waves around the start, fading out; the backward swings are scaled by elasticity.
        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Make(target, duration, () => start = get(), p =>
            {
                float s = MathF.Sin(p * Math.Max(vibrato, 1) * MathF.PI);
                if (s < 0f) s *= elasticity;
                set(start + punch * (s * (1f - p)));
            });
        }

        // Random offsets in the x/y plane, fading from strength to nothing, back at the start at the end.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength)
        {
            Vector3 start = Vector3.zero;
            Vector3[] points = null;
            var t = DOTween.Make(target, duration, () =>
            {
                start = target.localPosition;
                int count = Math.Max(2, (int)(10 * duration));
                points = new Vector3[count + 1];
                points[0] = Vector3.zero;
                points[count] = Vector3.zero;
                for (int i = 1; i < count; i++)
                {
                    float angle = UnityEngine.Random.Range(0f, 2f * MathF.PI);
                    float size = strength * (1f - (float)i / count);
                    points[i] = new Vector3(MathF.Cos(angle) * size, MathF.Sin(angle) * size, 0f);
                }
            }, p =>
            {
                float f = p * (points.Length - 1);
                int i = Math.Min((int)f, points.Length - 2);
                target.localPosition = start + (points[i] + (points[i + 1] - points[i]) * (f - i));
            });
            return t.SetEase(Ease.Linear);
        }

        // Moves to endValue in a straight line while hopping numJumps arcs of height jumpPower.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 start = Vector3.zero;
            var move = DOTween.Make(target, duration, () => start = target.position, p =>
            {
                float f = p * Math.Max(numJumps, 1);
                f -= MathF.Floor(f);
                var v = start + (endValue - start) * p;
                v.y += jumpPower * 4f * f * (1f - f);
                target.position = v;
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(move);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = target.color.a, p =>
            {
                var c = target.color;
                target.color = new Color(c.r, c.g, c.b, start + (endValue - start) * p);
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = target.alpha, p => target.alpha = start + (endValue - start) * p);
        }
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Make(target, duration, () => start = target.volume, p => target.volume = start + (endValue - start) * p);
        }
    }
}
