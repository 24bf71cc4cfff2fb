// Stand-in for DOTween (DG.Tweening): tweens run on the frame loop from one hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Holds only eleven of DOTween's ease types.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object target;
        internal float duration, pos;
        internal int loops = 1, done;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal bool unscaled, relative, started, active = true;
        internal TweenCallback onStart, onComplete, onStepComplete;

        public bool IsPlaying() => active;
        public bool IsActive() => active;
        /// <summary>
        /// Takes no complete flag, so a killed tween never jumps to its end; DOTween's Kill(true)
        /// completes the tween before killing it.
        /// </summary>
        public void Kill() => active = false;

        internal virtual void Startup() { }
        internal virtual void Apply(float raw) { }
        internal virtual void NextLoop() { }

        internal void Advance(float dt)
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); if (!active) return; }
            pos += dt;
            while (active)
            {
                if (pos < duration) { Apply(pos / duration); return; }
                Apply(1f);
                pos -= duration; done++;
                onStepComplete?.Invoke();
                if (loops >= 0 && done >= Math.Max(loops, 1)) { active = false; onComplete?.Invoke(); return; }
                NextLoop();
                if (duration <= 0) return;
            }
        }

        internal static float Eval(Ease e, float t)
        {
            const float H = Mathf.PI / 2;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * H);
                case Ease.OutSine: return Mathf.Sin(t * H);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
                default: return 1 - (1 - t) * (1 - t); // Unset and OutQuad
            }
        }
    }

    // A value tween: reads its start when it starts, then sets lerp(start, end, eased t) each frame.
    public class Tweener : Tween
    {
        internal Func<Tweener, Action<float>> setup;
        internal Action<float> set;
        internal Action step;
        internal override void Startup() => set = setup(this);
        internal override void Apply(float raw)
        {
            if (loopType == LoopType.Yoyo && done % 2 == 1) raw = 1 - raw;
            set(Eval(ease, raw));
        }
        internal override void NextLoop() { if (loopType == LoopType.Incremental) step?.Invoke(); }

        internal static Tweener Float(object target, Func<float> get, Action<float> put, float end, float dur)
        {
            return DOTween.Add(new Tweener
            {
                target = target, duration = dur, setup = tw =>
                {
                    float s = get(), e = tw.relative ? s + end : end;
                    tw.step = () => { float d = e - s; s = e; e += d; };
                    return f => put(s + (e - s) * f);
                }
            });
        }

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> put, Vector3 end, float dur, Func<Vector3, Vector3, Vector3> to = null)
        {
            return DOTween.Add(new Tweener
            {
                target = target, duration = dur, setup = tw =>
                {
                    Vector3 s = get(), e = tw.relative ? s + end : to != null ? to(s, end) : end;
                    tw.step = () => { Vector3 d = e - s; s = e; e += d; };
                    return f => put(s + (e - s) * f);
                }
            });
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt, float udt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.active = false; continue; }
                t.Advance(t.unscaled ? udt : dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>
        /// Matches only a tween's target, because these tweens carry no separate id; DOTween also
        /// kills tweens whose SetId value equals the argument and accepts a complete flag.
        /// </summary>
        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (var t in tweens) if (t.active && Equals(t.target, targetOrId)) { t.active = false; n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => DOTween.Add(new Tweener { duration = delay, unscaled = ignoreTimeScale, ease = Ease.Linear, setup = _ => f => { }, onComplete = callback });
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T OnStart<T>(this T t, TweenCallback cb) where T : Tween { t.onStart = cb; return t; }
        public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onStepComplete = cb; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
            => Tweener.Float(t, () => t.localPosition.x, v => { var p = t.localPosition; p.x = v; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
            => Tweener.Float(t, () => t.localPosition.y, v => { var p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Tweener.Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Tweener.Vector(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, (s, e) => Target(s, e, mode));
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Tweener.Vector(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, (s, e) => Target(s, e, mode));
        public static Tweener DOFade(this Image img, float endValue, float duration)
            => Tweener.Float(img, () => img.color.a, v => { var c = img.color; c.a = v; img.color = c; }, endValue, duration);
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => Tweener.Float(g, () => g.alpha, v => g.alpha = v, endValue, duration);
        public static Tweener DOFillAmount(this Image img, float endValue, float duration)
            => Tweener.Float(img, () => img.fillAmount, v => img.fillAmount = v, endValue, duration);

        // Fast takes the short way round on each axis; FastBeyond360 goes to the given angles as they are.
        static Vector3 Target(Vector3 s, Vector3 e, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360) return e;
            return new Vector3(s.x + Mathf.DeltaAngle(s.x, e.x), s.y + Mathf.DeltaAngle(s.y, e.y), s.z + Mathf.DeltaAngle(s.z, e.z));
        }
    }
}

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
    }
}
