// Stand-in for DOTween (DG.Tweening): a small working replacement of the members this game calls.
// DOTween and DOVirtual, and the settings, sequence and control extensions on tweens.
namespace DG.Tweening
{
    /// <summary>
    /// Settings calls only store a field on the Tween and hand the same tween back for chaining. A
    /// Sequence lays tweens out on its own timeline: Append places one at its current duration,
    /// Join at its last insert point, Insert at a given position, and AppendInterval only lengthens
    /// it. DelayedCall is an empty sequence as long as the delay, whose step-complete callback runs
    /// the action.
    /// </summary>
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, x => value = x, to, duration).OnUpdate(() => onVirtualUpdate(value));
        }

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence().AppendInterval(delay);
            s.onStepComplete = callback;
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        // Loops of a Sequence always restart.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, s.duration);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, s.lastInsert);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(t, atPosition);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.lastInsert = s.duration;
            s.duration += interval;
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Completing first sets the end values and fires OnComplete; infinite loops are not completed.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete && t.loops >= 0)
                t.Goto(t.FullDuration);
            t.KillInternal();
        }

        // Tweens play from their creation and nothing here pauses them.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active)
                return;
            t.Rewind();
            if (changeDelayTo >= 0)
                t.delay = changeDelayTo;
            if (includeDelay)
                t.elapsedDelay = 0;
            t.delayDone = !includeDelay;
        }
    }
}
