// Stand-in for DOTween (DG.Tweening): a small working replacement of the members this game calls.
// Tween, Tweener and Sequence, the eases, and the hidden "[DOTween]" object whose Update advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Unset (the value of an unassigned serialized field) behaves as DOTween's default ease, OutQuad.
    public enum Ease { Unset, Linear, InSine, InCubic, OutCubic, InOutQuint, OutCirc, OutBack, OutBounce }
    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub leaves out, so only restarting and
    /// back-and-forth loops can be expressed here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isIndependentUpdate, active = true, started, delayDone, isComplete;
        internal TweenCallback onComplete, onUpdate, onStepComplete;
        // Set when the tween is nested: the sequence drives it from seqStart on.
        internal Sequence parent;
        internal float seqStart;
        internal bool seqDone;

        internal Tween()
        {
            DOTweenComponent.Add(this);
        }

        internal float FullDuration => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        internal abstract void Startup();
        internal abstract void Render(int loop, float local);
        internal abstract void ToStart();

        // Advances a root tween by dt: first its delay, then its timeline.
        internal void Update(float dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = elapsedDelay - delay;
                delayDone = true;
            }
            Goto(position + dt);
        }

        // Moves to a position on the timeline (delay excluded), firing OnUpdate, OnStepComplete and OnComplete.
        internal void Goto(float to)
        {
            if (!active)
                return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = FullDuration;
            bool end = to >= full;
            position = to = end ? full : to;
            int done = end ? Math.Max(loops, 1) : (int)(to / duration);
            if (!end && loops > 0 && done >= loops)
                done = loops - 1;
            int steps = 0;
            while (completedLoops < done)
            {
                Render(completedLoops, duration);
                completedLoops++;
                steps++;
                if (!active)
                    return;
                if (completedLoops < done || !end)
                    ToStart();
            }
            if (!end)
                Render(completedLoops, to - completedLoops * duration);
            if (!active)
                return;
            Call(onUpdate);
            for (; steps > 0 && active; steps--)
                Call(onStepComplete);
            if (end && active && !isComplete)
            {
                isComplete = true;
                Call(onComplete);
                if (parent == null)
                    KillInternal();
            }
        }

        internal void Rewind()
        {
            if (!active)
                return;
            position = 0;
            completedLoops = 0;
            isComplete = seqDone = false;
            if (started)
                ToStart();
        }

        internal virtual void KillInternal()
        {
            active = false;
        }

        // As DOTween's safe mode: an error inside a callback is logged (and kept with the engine's
        // errors) and the tweens go on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }
    }

    public class Tweener : Tween
    {
        // Captures the start value when the tween starts and returns the setter of the eased progress.
        private readonly Func<Action<float>> setup;
        private Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Startup()
        {
            apply = setup();
        }

        internal override void Render(int loop, float local)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float t = duration <= 0 ? 1f : (back ? duration - local : local) / duration;
            apply(EaseCurve.Evaluate(ease, t));
        }

        internal override void ToStart()
        {
            apply(0f);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        internal float lastInsert;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        // Places t at atPosition (its own delay shifts only itself); children stay sorted by start.
        internal void Add(Tween t, float atPosition)
        {
            if (t == null)
                return;
            t.parent = this;
            t.seqStart = atPosition + t.delay;
            t.delay = 0;
            if (t.loops < 0)
                t.loops = 1;
            lastInsert = atPosition;
            duration = Math.Max(duration, t.seqStart + t.FullDuration);
            int i = children.Count;
            while (i > 0 && children[i - 1].seqStart > t.seqStart)
                i--;
            children.Insert(i, t);
        }

        internal override void Startup()
        {
        }

        internal override void Render(int loop, float local)
        {
            float time = ease == Ease.Linear || duration <= 0 ? local : duration * EaseCurve.Evaluate(ease, local / duration);
            for (int i = 0; i < children.Count && active; i++)
            {
                Tween c = children[i];
                if (!c.active || c.seqDone || time < c.seqStart)
                    continue;
                if (c.TargetGone)
                {
                    c.KillInternal();
                    continue;
                }
                float at = time - c.seqStart, full = c.FullDuration;
                c.seqDone = at >= full;
                c.Goto(Math.Min(at, full));
            }
        }

        internal override void ToStart()
        {
            for (int i = children.Count - 1; i >= 0; i--)
                children[i].Rewind();
        }

        internal override void KillInternal()
        {
            active = false;
            foreach (Tween c in children)
                c.KillInternal();
        }
    }

    internal static class EaseCurve
    {
        /// <summary>
        /// DOTween's Ease enum has many more members (OutSine, InQuad, the elastic and flash eases,
        /// and others), so this stub's shorter list gives its members different integer values from
        /// DOTween's, and an ease stored as a number does not map onto the same curve.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutQuint:
                    if (t < 0.5f) return 16f * t * t * t * t * t;
                    t -= 1f; return 1f + 16f * t * t * t * t * t;
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case Ease.OutBack: const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return t * (2f - t); // Unset: OutQuad, DOTween's default ease
            }
        }
    }

    // The hidden object that drives every root tween on the Unity frame.
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent instance;

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                tweens.Clear(); // tweens left from before the driver was gone
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenComponent>();
                DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && t.parent == null && ReferenceEquals(t.target, target))
                {
                    t.Kill();
                    count++;
                }
            }
            return count;
        }

        private void Update()
        {
            float dt = Time.deltaTime, unscaledDt = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null)
                    continue;
                if (t.TargetGone)
                    t.KillInternal();
                else
                    t.Update(t.isIndependentUpdate ? unscaledDt : dt);
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }
}
