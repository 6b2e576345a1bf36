/*
 * Each case returns a lambda that adds a curve-shaped share of (e - s) to s, so only the factor on
 * (e - s) differs between curves. Values not in the switch fall through to the linear default.
 */
using System;

/// <summary>
/// Easing curves f(start, end, value) for value running 0 to 1; f(start, end, 1) is end.
/// </summary>
public static class EasingFunction
{
    public enum Ease
    {
        EaseInQuad,
        EaseOutQuad,
        EaseOutCubic,
        EaseOutQuart,
        EaseInQuint,
        EaseInOutQuint,
        EaseInExpo,
        EaseOutExpo,
        EaseInOutExpo,
        EaseInCirc,
        EaseOutCirc,
        Linear,
        EaseOutBack,
        EaseOutElastic,
    }

    public delegate float Function(float s, float e, float v);

    public static Function GetEasingFunction(Ease ease)
    {
        switch (ease)
        {
            case Ease.EaseInQuad: return (s, e, v) => s + (e - s) * v * v;
            case Ease.EaseOutQuad: return (s, e, v) => s - (e - s) * v * (v - 2);
            case Ease.EaseOutCubic: return (s, e, v) => s + (e - s) * ((v - 1) * (v - 1) * (v - 1) + 1);
            case Ease.EaseOutQuart: return (s, e, v) => s - (e - s) * (MathF.Pow(v - 1, 4) - 1);
            case Ease.EaseInQuint: return (s, e, v) => s + (e - s) * MathF.Pow(v, 5);
            case Ease.EaseInOutQuint:
                // The halves meet at v = 0.5: 16 * 0.5^5 and 0.5 * (-1)^5 + 1 both give 0.5.
                return (s, e, v) => v < 0.5f ? s + (e - s) * 16 * MathF.Pow(v, 5) : s + (e - s) * (0.5f * MathF.Pow(2 * v - 2, 5) + 1);
            case Ease.EaseInExpo: return (s, e, v) => s + (e - s) * MathF.Pow(2, 10 * (v - 1));
            case Ease.EaseOutExpo: return (s, e, v) => s + (e - s) * (1 - MathF.Pow(2, -10 * v));
            case Ease.EaseInOutExpo:
                // Both halves give a factor of 0.5 at v = 0.5, so the curve has no jump there.
                return (s, e, v) => v < 0.5f ? s + (e - s) * 0.5f * MathF.Pow(2, 10 * (2 * v - 1)) : s + (e - s) * (1 - 0.5f * MathF.Pow(2, -10 * (2 * v - 1)));
            case Ease.EaseInCirc: return (s, e, v) => s - (e - s) * (MathF.Sqrt(1 - v * v) - 1);
            case Ease.EaseOutCirc: return (s, e, v) => s + (e - s) * MathF.Sqrt(1 - (v - 1) * (v - 1));
            case Ease.EaseOutBack:
                // The factor passes 1 before the end, so the value overshoots e and comes back.
                // E.g. v = 0.8 gives about 1.046.
                return (s, e, v) => s + (e - s) * ((v - 1) * (v - 1) * (2.70158f * (v - 1) + 1.70158f) + 1);
            case Ease.EaseOutElastic:
                // The sine has period 0.3 in v and is shifted by 0.075, a quarter period. At v = 0
                // the factor is 1 * (-1) + 1 = 0. The ends are clamped to s and e.
                return (s, e, v) => v <= 0 ? s : v >= 1 ? e : s + (e - s) * (MathF.Pow(2, -10 * v) * MathF.Sin((v - 0.075f) * 2 * MathF.PI / 0.3f) + 1);
            default: return (s, e, v) => s + (e - s) * v;
        }
    }
}
