// Stand-in for DOTween's DG.Tweening extension methods: Transform shortcuts, settings and control of a tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping flag is ignored in this stub; DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        // LocalAxisAdd adds endValue about the local axes over time.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode argument is ignored. Every mode adds endValue about the local axes, while
            // DOTween's Fast and FastBeyond360 modes rotate to endValue as a target.
            Quaternion from = Quaternion.identity;
            var tw = new Tweener { target = target, duration = duration };
            tw.startup = () => from = target.localRotation;
            tw.apply = p => target.localRotation = from * Quaternion.Euler(endValue * p);
            TweenManager.Add(tw);
            return tw;
        }

        // Moves through the points, starting from the position at the start, at even speed along the path
        // (each Catmull-Rom segment sampled `resolution` times). The mode and gizmo colour only concern orientation and the editor.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var samples = new List<Vector3>();
            var lengths = new List<float>();
            var tw = new Tweener { target = target, duration = duration };
            tw.startup = () =>
            {
                var pts = new List<Vector3> { target.position };
                foreach (Vector3 p in path) pts.Add(tw.isRelative ? pts[0] + p : p);
                samples.Add(pts[0]);
                lengths.Add(0f);
                int res = pathType == PathType.CatmullRom ? Math.Max(resolution, 1) : 1;
                for (int i = 0; i < pts.Count - 1; i++)
                    for (int j = 1; j <= res; j++)
                    {
                        Vector3 v = j == res ? pts[i + 1] : CatmullRom(pts[Math.Max(i - 1, 0)], pts[i], pts[i + 1], pts[Math.Min(i + 2, pts.Count - 1)], j / (float)res);
                        lengths.Add(lengths[lengths.Count - 1] + (v - samples[samples.Count - 1]).magnitude);
                        samples.Add(v);
                    }
            };
            tw.apply = p =>
            {
                float d = Math.Min(Math.Max(p, 0f), 1f) * lengths[lengths.Count - 1];
                int i = 1;
                while (i < lengths.Count - 1 && lengths[i] < d) i++;
                if (i >= lengths.Count) { target.position = samples[0]; return; }
                float seg = lengths[i] - lengths[i - 1];
                target.position = seg > 0f ? samples[i - 1] + (samples[i] - samples[i - 1]) * ((d - lengths[i - 1]) / seg) : samples[i];
            };
            TweenManager.Add(tw);
            return tw;
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
        public static bool DOIsTweening(this Component target, bool alsoCheckIfIsPlaying = false) { return DOTween.IsTweening(target, alsoCheckIfIsPlaying); }

        static Tweener V3(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Create(target, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        static Tweener F(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Create(target, getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            // isIndependentUpdate is dropped in this stub; DOTween uses it to run the tween
            // independently of Time.timeScale.
            t.updateType = updateType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.Insert(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { TweenManager.Kill(t, complete); }
        public static T Pause<T>(this T t) where T : Tween { if (!t.killed) t.isPlaying = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (!t.killed) t.isPlaying = true; return t; }
    }
}
