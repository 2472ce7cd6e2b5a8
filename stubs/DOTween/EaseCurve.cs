// Replaces DOTween: the curves of the eases, from 0 at the start to 1 at the end.
using System;

namespace DG.Tweening
{
    static class EaseCurve
    {
        /// <summary>
        /// Fixed here; in DOTween this is only the default overshoot of the Back eases, and SetEase
        /// can change it.
        /// </summary>
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutBack: p -= 1; return p * p * ((Back + 1) * p + Back) + 1;
                case Ease.InOutBack:
                    const float s = Back * 1.525f;
                    p *= 2;
                    if (p < 1) return 0.5f * (p * p * ((s + 1) * p - s));
                    p -= 2;
                    return 0.5f * (p * p * ((s + 1) * p + s) + 2);
                case Ease.OutBounce:
                    if (p < 1 / 2.75f) return 7.5625f * p * p;
                    if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
                    if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
                    p -= 2.625f / 2.75f;
                    return 7.5625f * p * p + 0.984375f;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
                default: return -p * (p - 2);
            }
        }
    }
}
