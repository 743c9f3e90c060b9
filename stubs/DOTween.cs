// Stand-in for DOTween (DG.Tweening): tweens that interpolate over frames in scaled time (linear ease),
// sequences with Append / Join / AppendInterval, loops (restart or yoyo), OnComplete / OnStepComplete,
// DOKill and IsTweening by target. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal TweenCallback onComplete, onStepComplete;
        internal bool killed, inSequence;

        /// <summary>Sets the value for a position inside one loop (0..duration).</summary>
        internal abstract void Apply(float time, bool backwards);

        internal bool TargetGone => target is UnityEngine.Object o && !o;

        /// <summary>Advances; returns true when the tween has finished.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (TargetGone) { killed = true; return true; }
            elapsed += dt;
            while (true)
            {
                // Only Yoyo reverses direction here, so Incremental plays like Restart; DOTween's
                // Incremental instead adds the start-to-end change again on each loop.
                bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
                if (elapsed < duration) { Apply(elapsed, back); return false; }
                Apply(duration, back);
                completedLoops++;
                onStepComplete?.Invoke();
                if (killed) return true;
                if (loops >= 0 && completedLoops >= loops) { onComplete?.Invoke(); killed = true; return true; }
                elapsed -= duration;
                if (duration <= 0) return false;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<float, bool, bool> apply;
        internal Tweener(object target, float duration, Func<float, bool, bool> apply) { this.target = target; this.duration = duration; this.apply = apply; }
        internal override void Apply(float time, bool backwards) => apply(duration <= 0 ? 1 : time / duration, backwards);
    }

    public class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        internal float lastStart;
        internal override void Apply(float time, bool backwards)
        {
            foreach (var (start, t) in items)
                if (time >= start && !t.killed)
                {
                    t.elapsed = 0;
                    t.completedLoops = 0;
                    t.Advance(Math.Min(time - start, t.duration));
                    if (time - start >= t.duration) t.killed = true;
                }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static float Lerp(float a, float b, float p) => a + (b - a) * p;
        /// <summary>
        /// Only float, Vector2, Vector3 and Color are interpolated; any other type holds its start
        /// value and jumps to the end value on the last step. DOTween animates more types, such as
        /// int and Quaternion.
        /// </summary>
        static object Interp(object a, object b, float p) => a switch
        {
            float f => Lerp(f, (float)b, p),
            Vector2 v => new Vector2(Lerp(v.x, ((Vector2)b).x, p), Lerp(v.y, ((Vector2)b).y, p)),
            Vector3 v => Vector3.LerpUnclamped(v, (Vector3)b, p),
            Color c => Color.Lerp(c, (Color)b, p),
            _ => p < 1 ? a : b,
        };

        /// <summary>Tweens a value from what the getter returns when the tween starts to endValue.</summary>
        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration) => Make(null, getter, setter, endValue, duration);

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            bool started = false;
            T from = default;
            return Add(new Tweener(target, duration, (p, back) =>
            {
                if (!started) { from = getter(); started = true; }
                setter((T)Interp(from, endValue, back ? 1 - p : p));
                return true;
            }));
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static bool IsTweening(object target) => tweens.Any(t => !t.killed && Equals(t.target, target));
        public static int Kill(object target)
        {
            var hit = tweens.Where(t => !t.killed && Equals(t.target, target)).ToList();
            foreach (var t in hit) t.killed = true;
            return hit.Count;
        }
        internal static void KillAll() { foreach (var t in tweens) t.killed = true; tweens.Clear(); }

        /// <summary>Called by the frame loop with the scaled delta time.</summary>
        public static void Step(float dt)
        {
            foreach (var t in tweens.ToList())
                if (t.inSequence || t.Advance(dt)) tweens.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Make(target, () => target.alpha, x => target.alpha = x, endValue, duration);
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.position, x => target.position = x, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        /// <summary>
        /// The complete flag is ignored and tweens are only killed where they stand; DOTween, when
        /// complete is true, first jumps them to their end values and fires their OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        /// <summary>
        /// Ease is ignored here, so every tween moves linearly, while DOTween applies the chosen
        /// curve; its default ease is OutQuad, not linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }

        public static Sequence Append(this Sequence s, Tween t) => Insert(s, s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => Insert(s, s.lastStart, t);
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastStart = s.duration;
            s.duration += interval;
            return s;
        }
        static Sequence Insert(Sequence s, float at, Tween t)
        {
            t.inSequence = true;
            s.items.Add((at, t));
            s.lastStart = at;
            s.duration = Math.Max(s.duration, at + t.duration);
            return s;
        }
    }
}
