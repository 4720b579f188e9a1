// Stand-in for the DOTween tweening library: tweens, their settings and the shortcuts the game uses.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Only the eases the game names; Unset means DOTween's default, OutQuad.</summary>
    public enum Ease { Unset, Linear, InCirc, OutCirc, InOutCirc }

    public enum LoopType { Restart, Incremental }

    public static class DOTween
    {
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
    }

    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.Unset;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        /// <summary>The object the shortcut was called on, which DOKill looks for.</summary>
        internal object target;

        internal float delayElapsed;
        internal float elapsed;
        internal int completedLoops;
        internal bool started;

        /// <summary>Reads the start value; called when the tween really starts, after its delay.</summary>
        internal abstract void Begin();
        /// <summary>Sets the target to start + change * fraction.</summary>
        internal abstract void Apply(float fraction);
        /// <summary>Incremental loops: the next loop starts at this end and adds the change again.</summary>
        internal abstract void Increment();
    }

    public abstract class Tweener : Tween { }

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

        /// <summary>-1 loops forever (and never completes).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens started on this component, without completing them; gives how many.</summary>
        public static int DOKill(this Component target)
        {
            return TweenRunner.Kill(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenRunner.Add(target, new TweenerCore<float>(
                () => target.alpha, v => target.alpha = v, endValue, duration,
                (a, b) => a + b, (a, b) => a - b, (a, f) => a * f));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(target, new TweenerCore<Vector3>(
                () => target.localScale, v => target.localScale = v, endValue, duration,
                (a, b) => a + b, (a, b) => a - b, (a, f) => a * f));
        }

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return TweenRunner.Add(target, new TweenerCore<Vector2>(
                () => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration,
                (a, b) => a + b, (a, b) => a - b, (a, f) => a * f));
        }
    }
}
