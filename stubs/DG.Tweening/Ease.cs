// Stand-in for DG.Tweening.Ease and the easing curves (the usual Penner equations), plus the small DOTween enums.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Turns elapsed time and duration into eased progress, and a custom function, when given,
    /// takes precedence over the named ease.
    /// </summary>
    public enum Ease
    {
        Unset = 0,
        Linear = 1,
        InSine = 2, OutSine = 3, InOutSine = 4,
        InQuad = 5, OutQuad = 6, InOutQuad = 7,
        InCubic = 8, OutCubic = 9, InOutCubic = 10,
        InQuart = 11, OutQuart = 12, InOutQuart = 13,
        InQuint = 14, OutQuint = 15, InOutQuint = 16,
        InExpo = 17, OutExpo = 18, InOutExpo = 19,
        InCirc = 20, OutCirc = 21, InOutCirc = 22,
        InElastic = 23, OutElastic = 24, InOutElastic = 25,
        InBack = 26, OutBack = 27, InOutBack = 28,
        InBounce = 29, OutBounce = 30, InOutBounce = 31,
        Flash = 32, InFlash = 33, OutFlash = 34, InOutFlash = 35,
        INTERNAL_Zero = 36,
        INTERNAL_Custom = 37
    }

    public enum LoopType { Restart = 0, Yoyo = 1, Incremental = 2 }
    public enum RotateMode { Fast = 0, FastBeyond360 = 1, WorldAxisAdd = 2, LocalAxisAdd = 3 }
    public enum TweenType { Tweener = 0, Sequence = 1, Callback = 2 }
    public enum AutoPlay { None = 0, AutoPlaySequences = 1, AutoPlayTweeners = 2, All = 3 }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    internal static class EaseCurves
    {
        private const float PiOver2 = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);

        // Progress 0..1 for elapsed time in duration.
        public static float Evaluate(Ease ease, EaseFunction custom, float time, float duration, float overshoot, float period)
        {
            if (duration <= 0f) return 1f;
            if (custom != null) return custom(time, duration, overshoot, period);
            float t = time / duration;
            if (t <= 0f && ease != Ease.INTERNAL_Zero) return Curve(ease, 0f, overshoot, period, time, duration);
            return Curve(ease, t, overshoot, period, time, duration);
        }

        private static float Curve(Ease ease, float t, float s, float p, float time, float duration)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t;
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
                    return 0.5f * (2f - (float)Math.Pow(2, -10 * (t - 1f)));
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InElastic: return Elastic(t, s, p, false);
                case Ease.OutElastic: return Elastic(t, s, p, true);
                case Ease.InOutElastic:
                    if (t < 0.5f) return 0.5f * Elastic(t * 2f, s, p, false);
                    return 0.5f * Elastic(t * 2f - 1f, s, p, true) + 0.5f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    {
                        float s2 = s * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                        t -= 2f;
                        return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                    }
                case Ease.InBounce: return 1f - BounceOut(1f - t);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce:
                    if (t < 0.5f) return (1f - BounceOut(1f - t * 2f)) * 0.5f;
                    return BounceOut(t * 2f - 1f) * 0.5f + 0.5f;
                // In this stub the flash eases run linearly; the library makes progress flash back
                // and forth, using the overshoot as the number of flashes.
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return t;
                case Ease.INTERNAL_Zero: return 1f;
                default: return -t * (t - 2f);
            }
        }

        private static float Elastic(float t, float amplitude, float period, bool outward)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (period <= 0f) period = 0.3f;
            float a = amplitude < 1f ? 1f : amplitude;
            float shift = period / TwoPi * (float)Math.Asin(1f / a);
            if (outward) return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - shift) * TwoPi / period) + 1f;
            t -= 1f;
            return -(a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - shift) * TwoPi / period));
        }

        private static float BounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Stand-in for the DOTween plugin option structs: markers carried by TweenerCore.
    public interface IPlugOptions { void Reset(); }
    public partial struct NoOptions : IPlugOptions { public void Reset() { } }
    public partial struct FloatOptions : IPlugOptions { public bool snapping; public void Reset() { snapping = false; } }
    public partial struct UintOptions : IPlugOptions { public void Reset() { } }
    public partial struct VectorOptions : IPlugOptions { public DG.Tweening.AxisConstraint axisConstraint; public bool snapping; public void Reset() { snapping = false; } }
    public partial struct ColorOptions : IPlugOptions { public bool alphaOnly; public void Reset() { alphaOnly = false; } }
    public partial struct QuaternionOptions : IPlugOptions { public DG.Tweening.RotateMode rotateMode; public DG.Tweening.AxisConstraint axisConstraint; public UnityEngine.Vector3 up; public void Reset() { } }
    public partial struct RectOptions : IPlugOptions { public bool snapping; public void Reset() { snapping = false; } }
    public partial struct StringOptions : IPlugOptions { public void Reset() { } }
}
