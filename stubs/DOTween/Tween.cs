// Replaces DOTween: Tween, a change of a value over time, run by the frames of the engine.
// It takes its start value when it starts (after its delay), ends exactly on its end value,
// then calls OnComplete; a killed tween, or one whose target was destroyed, ends with no call.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public class Tween
    {
        internal object target;
        internal object id;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;
        internal bool started, killed, completed;

        public void Kill(bool complete = false) { killed = true; }

        public float ElapsedPercentage(bool includeLoops = true)
        {
            if (completed) return 1;
            if (!started || duration <= 0) return 0;
            return Math.Clamp((elapsed - delay) / duration, 0, 1);
        }

        internal void Advance(float deltaTime)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                begin();
            }
            if (elapsed - delay >= duration)
            {
                apply(1);
                killed = completed = true;
                if (onComplete != null) onComplete();
            }
            else apply(EaseCurve.Evaluate(ease, (elapsed - delay) / duration));
        }

        internal static Tweener Make(object target, float duration, Action begin, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            TweenRunner.Add(tween);
            return tween;
        }
    }
}
