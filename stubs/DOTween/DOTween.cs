// Stand-in for DG.Tweening (DOTween): tweens that really interpolate their target over game
// time, advanced by the frame loop, with delay, ease, OnComplete, sequences and DOKill.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InBack, OutBack, InOutBack }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, finished, nested;

        internal virtual void Begin() { }
        internal abstract void Apply(float t);

        public void Kill(bool complete = false)
        {
            if (finished) return;
            if (complete) Goto(delay + duration);
            finished = true;
            DOTween.tweens.Remove(this);
        }

        // Moves the tween to a time past its start (delay included); returns true once it is over.
        internal bool Goto(float time)
        {
            elapsed = time;
            if (elapsed < delay) return false;
            if (!started) { started = true; Begin(); }
            float t = duration <= 0 ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            Apply(ease == Ease.Linear ? t : DOTween.Evaluate(ease, t));
            if (t < 1f) return false;
            if (!finished)
            {
                finished = true;
                try { onComplete?.Invoke(); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.begin = begin; this.apply = apply;
        }
        internal override void Begin() { begin(); }
        internal override void Apply(float t)
        {
            if (target is UnityEngine.Object o && !o) { finished = true; return; }
            apply(t);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> steps = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            t.nested = true;
            steps.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.delay + t.duration;
            return this;
        }

        internal override void Apply(float t)
        {
            float time = t * duration;
            foreach (KeyValuePair<float, Tween> step in steps)
                if (!step.Value.finished && time >= step.Key) step.Value.Goto(time - step.Key);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Updated += Update;
            Engine.Reset += () => tweens.Clear();
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence { ease = Ease.Linear };
            tweens.Add(s);
            return s;
        }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.finished && t.Goto(t.elapsed + dt)) tweens.Remove(t);
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.target == target && !t.finished) { t.Kill(complete); n++; }
            return n;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f;
                    return t < 0.5f ? 2 * t * t * ((s2 + 1) * 2 * t - s2) : 1 + 2 * (t - 1) * (t - 1) * ((s2 + 1) * 2 * (t - 1) + s2);
                }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener(target, duration, begin, apply));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return To(target, duration, () => from = target.position, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return To(target, duration, () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            return To(target, duration, () => from = target.anchoredPosition, t => target.anchoredPosition = Vector2.Lerp(from, endValue, t));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return To(target, duration, () => from = target.color.a, t => { Color c = target.color; c.a = from + (endValue - from) * t; target.color = c; });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return To(target, duration, () => from = target.fillAmount, t => target.fillAmount = from + (endValue - from) * t);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
