// Stand-in for DOTween (DG.Tweening): a small working tween engine with the creation shortcuts, chained
// settings and control calls the scripts use. Tweens are stepped by UnityEngine.Player once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// This stub knows only these two eases, while DOTween has many more, such as InOutSine or
    /// OutBounce; OutQuad is the default ease in both.
    /// </summary>
    public enum Ease
    {
        Linear, OutQuad
    }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onUpdate;
        internal bool independentUpdate, active = true, playing = true, started;
        internal UnityEngine.Object target;

        internal abstract void Begin();               // captures the start value
        internal abstract void Apply(float fraction);  // fraction of the current leg, eased here

        internal bool TargetGone { get { return !ReferenceEquals(target, null) && target == null; } }

        internal void Update(float dt)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            position += dt;
            for (int guard = 0; guard < 10000; guard++)
            {
                if (!active) return;  // killed by one of its own callbacks
                if (position < duration)
                {
                    Apply(position / duration);
                    Fire(onUpdate);
                    return;
                }
                Apply(1f);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Fire(onUpdate);
                    if (active) Finish();
                    return;
                }
                if (duration <= 0f) { Fire(onUpdate); return; }  // zero-length infinite loop: once per frame
                position -= duration;
            }
        }

        // Applies the end value and raises OnComplete once; the tween is then dead.
        internal void Finish()
        {
            active = false;
            Fire(onComplete);
        }

        internal void ApplyEnd()
        {
            if (!started) { started = true; Begin(); }
            if (loops > 0) completedLoops = loops - 1;
            Apply(1f);
            if (loops > 0) completedLoops = loops;
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Player.Report(e); active = false; }
        }

        // The eased 0..1 value of the current leg (Yoyo legs run backwards).
        internal float Eased(float fraction)
        {
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) fraction = 1f - fraction;
            return EaseFunctions.Evaluate(ease, fraction);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener() { }
        internal override void Begin() { }
        internal override void Apply(float fraction) { }
    }

    // A tween of any value type through a getter/setter pair and an unclamped interpolation.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue, endValue;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp; this.target = target;
        }

        internal override void Begin() { startValue = getter(); }
        internal override void Apply(float fraction) { setter(lerp(startValue, endValue, Eased(fraction))); }
    }

    internal static class EaseFunctions
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                default: return t;
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Only float and int getter/setter tweens exist in this stub, while DOTween.To also has
        /// overloads for vectors, colours and other value types.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), null));
        }

        internal static T Add<T>(T tween) where T : Tween { tweens.Add(tween); return tween; }

        // Advances every live tween in creation order; SetUpdate(true) tweens use the unscaled delta.
        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone) { t.active = false; continue; }
                if (!t.playing) continue;
                try { t.Update(t.independentUpdate ? unscaledDeltaTime : deltaTime); }
                catch (Exception e) { Player.Report(e); t.active = false; }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void ResetState() { tweens.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null) { t.loops = loops < 0 ? -1 : Math.Max(1, loops); t.loopType = loopType; }
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independentUpdate = isIndependentUpdate; return t; }
    }

    // Control calls are null-safe: scripts call them on fields that may never have been assigned.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete && t.loops >= 0)
            {
                t.ApplyEnd();
                t.Finish();
            }
            t.active = false;
        }
        public static void Pause(this Tween t) { if (t != null) t.playing = false; }
        public static void Play(this Tween t) { if (t != null) t.playing = true; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 LerpVector(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }
        static float LerpFloat(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = LerpVector;
            if (snapping) lerp = (a, b, t) => { Vector3 v = LerpVector(a, b, t); return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); };
            return DOTween.Add(new ValueTweener<Vector3>(() => target.position, v => target.position = v, endValue, duration, lerp, target));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, LerpFloat, target));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, LerpFloat, target));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(() => target.alpha, a => target.alpha = a, endValue, duration, LerpFloat, target));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(() => target.volume, v => target.volume = v, endValue, duration, LerpFloat, target));
        }
    }
}
