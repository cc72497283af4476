// Stand-in for DOTween (DG.Tweening): tweens advance on the engine's frame loop (Engine.AfterUpdate,
// by Time.deltaTime), reach their end value and call OnComplete; WaitForCompletion yields until a
// tween is complete or killed. A tween whose target is destroyed is killed, as in safe mode.
// Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Tween()
        {
            Engine.AfterUpdate += () => { foreach (var t in running.ToArray()) if (t.active) t.Step(Time.deltaTime); };
            Engine.Resetting += () => { foreach (var t in running) t.active = false; running.Clear(); };
        }

        internal readonly object target;
        internal readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        float elapsed;
        bool started;

        /// <summary>begin reads the start value when the tween first runs; apply sets the value at eased progress k.</summary>
        internal Tween(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            running.Add(this);
        }

        void Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { Kill(); return; }
            if (!started) { started = true; begin(); }
            elapsed += dt;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            apply(ease == Ease.Linear ? t : t * (2f - t));
            if (t >= 1f) Kill(true);
        }

        /// <summary>Stops the tween; with complete, it first jumps to the end value and calls OnComplete.</summary>
        internal void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            running.Remove(this);
            if (!complete) return;
            if (!started) { started = true; begin(); }
            apply(1f);
            try { onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    sealed class WaitForTween : CustomYieldInstruction
    {
        readonly Tween tween;
        public WaitForTween(Tween tween) { this.tween = tween; }
        public override bool keepWaiting => tween.active;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, k => target.localScale = Vector3.Lerp(from, endValue, k));
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
    }
}
