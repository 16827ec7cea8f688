// Stand-in for DOTween's DG.Tweening.Tween/Tweener/Sequence and delegates: the tween objects and their timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object id;
        public object target;
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        internal float delay, duration, elapsed, delayElapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isRelative, isPlaying = true, killed, started, isComplete;
        internal Sequence sequenceParent;

        internal Tween() { }

        // The target is a destroyed Unity object (such tweens are killed silently).
        internal virtual bool TargetGone
        {
            get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; }
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal abstract void Startup();
        // p: progress inside the current loop (already reversed on yoyo way back).
        internal abstract void Apply(float p);

        // Puts the tween at time t after its delay (start values are taken on the first call); true when all loops are done.
        internal bool Goto(float t)
        {
            if (!started) { started = true; Startup(); }
            elapsed = t;
            int loop; float p; bool done = false;
            if (duration <= 0f) { loop = Math.Max(loops, 1) - 1; p = 1f; done = loops >= 0; }
            else if (t >= FullDuration) { loop = loops - 1; p = 1f; done = true; }
            else { loop = (int)(t / duration); p = Math.Min((t - loop * duration) / duration, 1f); }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            Apply(p);
            if (onUpdate != null) onUpdate();
            return done;
        }

        // One tick of a top-level tween: the delay first, then the timeline. True when it has just completed.
        internal bool Tick(float dt)
        {
            if (!started && delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return false;
                dt = delayElapsed - delay;
            }
            float t = elapsed + dt;
            if (loops < 0 && duration > 0f) t %= 2f * duration;
            return Goto(t);
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal Tweener() { }
        internal override void Startup() { if (startup != null) startup(); }
        internal override void Apply(float p) { apply(EaseCurve.Evaluate(ease, p)); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        readonly List<float> positions = new List<float>();
        float lastPos;

        internal Sequence() { ease = Ease.Linear; }

        internal void Insert(Tween t)
        {
            TweenManager.tweens.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            children.Add(t);
            positions.Add(duration);
            duration += t.delay + t.FullDuration;
        }

        internal override void Startup() { }
        internal override bool TargetGone { get { return base.TargetGone || children.Exists(c => c.TargetGone); } }

        // Drives the children: forward in order, backward in reverse order; a child already where it should be is left alone.
        internal override void Apply(float p)
        {
            float pos = EaseCurve.Evaluate(ease, p) * duration;
            bool back = pos < lastPos;
            lastPos = pos;
            for (int k = 0; k < children.Count; k++)
            {
                int i = back ? children.Count - 1 - k : k;
                Tween c = children[i];
                float raw = pos - positions[i] - c.delay, local = Math.Min(Math.Max(raw, 0f), c.FullDuration);
                if (c.started ? local == c.elapsed : raw < 0f) continue;
                bool done = c.Goto(local);
                if (!done) c.isComplete = false;
                else if (!c.isComplete) { c.isComplete = true; if (c.onComplete != null) c.onComplete(); }
            }
        }
    }
}
