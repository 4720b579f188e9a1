// Stand-in for DOTween's ease plugins: the ease curves, mapping time 0..1 to progress 0..1.
using System;

namespace DG.Tweening.Plugins
{
    /// <summary>
    /// Covers only the four eases in this stub's Ease enum, while DOTween has many more.
    /// </summary>
    internal static class EaseCurves
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCirc:
                    return 1f - Root(1f - t * t);
                case Ease.OutCirc:
                    return Root(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    if (t < 0.5f)
                        return (1f - Root(1f - 4f * t * t)) / 2f;
                    return (Root(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
                default:
                    // DOTween's default ease, OutQuad.
                    return 1f - (1f - t) * (1f - t);
            }
        }

        static float Root(float x)
        {
            return MathF.Sqrt(Math.Max(0f, x));
        }
    }
}
