// Stand-in for DOTween's DG.Tweening.DOTween, its enums and eases, and the hidden "[DOTween]" behaviour that ticks the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only these seven eases exist here; DOTween defines many more, such as InOutSine.
    /// </summary>
    public enum Ease { Linear, InBounce, OutBounce, OutBack, OutExpo, OutQuad, OutQuint }
    /// <summary>
    /// DOTween's LoopType also has Incremental, which is missing here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    /// <summary>
    /// DOTween's RotateMode also has Fast, FastBeyond360 and WorldAxisAdd.
    /// </summary>
    public enum RotateMode { LocalAxisAdd }
    /// <summary>
    /// DOTween also has the Late and Manual update types; here only Normal and Fixed tweens are
    /// ever ticked.
    /// </summary>
    public enum UpdateType { Normal, Fixed }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Create(null, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Create(null, getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * (double)p), (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Create(null, getter, setter, endValue, duration,
                (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = TweenManager.Find(targetOrId);
            foreach (Tween t in found) TweenManager.Kill(t, complete);
            return found.Count;
        }

        public static int Pause(object targetOrId) { return TweenManager.SetPlaying(TweenManager.Find(targetOrId), false); }
        public static int Play(object targetOrId) { return TweenManager.SetPlaying(TweenManager.Find(targetOrId), true); }
        public static int PauseAll() { return TweenManager.SetPlaying(TweenManager.Find(null), false); }
        public static int PlayAll() { return TweenManager.SetPlaying(TweenManager.Find(null), true); }

        // A tween counts until it completes (so not inside its own OnComplete) or is killed; paused ones count unless alsoCheckIfIsPlaying.
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.Find(targetOrId).Exists(t => !t.isComplete && (!alsoCheckIfIsPlaying || t.isPlaying));
        }
    }

    // The hidden behaviour on "[DOTween]" (kept across scene loads), made on the first tween.
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { TweenManager.Tick(UpdateType.Normal, Time.deltaTime); }
        void FixedUpdate() { TweenManager.Tick(UpdateType.Fixed, Time.fixedDeltaTime); }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        internal static void Add(Tween t)
        {
            if (component == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static Tweener Create<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var tw = new Tweener { target = target, duration = duration };
            T from = default(T), to = endValue;
            tw.startup = () => { from = getter(); to = tw.isRelative ? add(from, endValue) : endValue; };
            tw.apply = p => setter(p == 1f ? to : lerp(from, to, p));
            Add(tw);
            return tw;
        }

        // Live top-level tweens whose id or target is x (all of them for null).
        internal static List<Tween> Find(object x)
        {
            return tweens.FindAll(t => !t.killed && (x == null || Equals(t.id, x) || ReferenceEquals(t.target, x)));
        }

        internal static int SetPlaying(List<Tween> list, bool playing)
        {
            int n = 0;
            foreach (Tween t in list) if (t.isPlaying != playing) { t.isPlaying = playing; n++; }
            return n;
        }

        internal static void Tick(UpdateType type, float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.isPlaying || t.updateType != type) continue;
                if (t.TargetGone) { Remove(t); continue; }
                try
                {
                    if (t.Tick(dt)) Done(t);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    Remove(t);
                }
            }
        }

        // OnComplete runs first, then the tween is removed.
        static void Done(Tween t)
        {
            t.isComplete = true;
            try { if (t.onComplete != null) t.onComplete(); }
            catch (Exception e) { Debug.LogError(e); }
            Remove(t);
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (t.killed || t.sequenceParent != null) return;
            if (complete && t.loops >= 0 && !t.isComplete) { t.Goto(t.FullDuration); Done(t); }
            else Remove(t);
        }

        static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
            Sequence s = t as Sequence;
            if (s != null) foreach (Tween c in s.children) c.killed = true;
        }
    }

    // Robert Penner's easing equations, t in [0, 1].
    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.OutBack: { float s = 1.70158f, u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
