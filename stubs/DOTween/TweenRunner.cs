// Stand-in for DOTween's tween core: the typed tweener and the per-frame runner the engine drives.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins;

namespace DG.Tweening.Core
{
    /// <summary>A tween of one value of type T, read and written through a getter and a setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, T> add;
        readonly Func<T, T, T> subtract;
        readonly Func<T, float, T> scale;
        T startValue, endValue, change;

        internal TweenerCore(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> subtract, Func<T, float, T> scale)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.add = add;
            this.subtract = subtract;
            this.scale = scale;
        }

        internal override void Begin()
        {
            startValue = getter();
            change = subtract(endValue, startValue);
        }

        internal override void Apply(float fraction)
        {
            setter(add(startValue, scale(change, fraction)));
        }

        internal override void Increment()
        {
            startValue = endValue;
            endValue = add(endValue, change);
        }
    }

    /// <summary>
    /// Advances every tween once per frame by scaled time. A tween made during an Update starts
    /// advancing on the next one; a finished tween applies its end value, calls OnComplete, and goes.
    /// </summary>
    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int clears;

        internal static T Add<T>(object target, T tween) where T : Tween
        {
            tween.target = target;
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }

        public static void Clear()
        {
            clears++;
            tweens.Clear();
        }

        public static void Update(float scaledDeltaTime)
        {
            int clearsBefore = clears;
            foreach (Tween tween in tweens.ToArray())
            {
                // A Clear from inside an OnComplete ends this pass.
                if (clears != clearsBefore)
                    return;
                if (Advance(tween, scaledDeltaTime))
                {
                    tweens.Remove(tween);
                    if (tween.onComplete != null)
                        tween.onComplete();
                }
            }
        }

        /// <summary>Moves one tween on by dt; true when it has just completed.</summary>
        static bool Advance(Tween t, float dt)
        {
            if (t.delayElapsed < t.delay)
            {
                t.delayElapsed += dt;
                if (t.delayElapsed < t.delay)
                    return false;
                dt = t.delayElapsed - t.delay;
            }
            if (!t.started)
            {
                t.started = true;
                t.Begin();
            }

            t.elapsed += dt;
            while (t.elapsed >= t.duration)
            {
                // The loop ends on its exact end value.
                t.Apply(1f);
                t.completedLoops++;
                if (t.loops != -1 && t.completedLoops >= t.loops)
                    return true;
                if (t.duration <= 0f)
                    return false;
                t.elapsed -= t.duration;
                if (t.loopType == LoopType.Incremental)
                    t.Increment();
            }

            t.Apply(EaseCurves.Evaluate(t.ease, t.elapsed / t.duration));
            return false;
        }
    }
}
