// Stand-in for DOTween (DG.Tweening): tweens run on the engine frame loop from a hidden runner object and reach their end value at their duration.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three eases exist in this stub, unlike DOTween's Ease, which has many more; Evaluate
    /// treats any other value as OutQuad.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutCirc }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, killed;

        internal abstract bool TargetGone { get; }
        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Step(float dt)
        {
            if (TargetGone) { killed = true; return; }
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            if (elapsed >= duration) Finish();
            else Apply(Evaluate(ease, elapsed / duration));
        }

        void Finish()
        {
            killed = true;
            Apply(1f);
            if (onComplete != null) onComplete();
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
                default: return -t * (t - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector4> getter;
        readonly Action<Vector4> setter;
        readonly Vector4 endValue;
        Vector4 startValue;

        internal Tweener(UnityEngine.Object target, Func<Vector4> getter, Action<Vector4> setter, Vector4 endValue, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration;
            DOTweenComponent.Add(this);
        }

        internal override bool TargetGone { get { return target == null; } }
        internal override void Begin() { startValue = getter(); }
        internal override void Apply(float t) { setter(startValue + (endValue - startValue) * t); }
    }

    /// <summary>
    /// This stub offers only OnComplete and SetEase, unlike DOTween, which also has settings such
    /// as SetDelay and SetLoops.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores snapping, unlike DOTween, where true rounds the tweened position to
        /// whole values.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new Tweener(target, () => target.color, v => target.color = v, endValue, duration);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            Tween[] running = tweens.ToArray();
            foreach (Tween t in running) if (!t.killed) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }
}
