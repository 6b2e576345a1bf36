using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that ease a value from one end to the other over a duration of game time, calling
/// update each frame and last with the exact end value.
/// </summary>
public static class UIAnimations
{
    public static IEnumerator Ease(float from, float to, EasingFunction.Ease ease, float duration, System.Action<float> update)
    {
        var f = EasingFunction.GetEasingFunction(ease);
        return Run(to, duration, r => f(from, to, r), update);
    }

    public static IEnumerator Ease(Vector2 from, Vector2 to, EasingFunction.Ease ease, float duration, System.Action<Vector2> update)
    {
        var f = EasingFunction.GetEasingFunction(ease);
        return Run(to, duration, r => from + (to - from) * f(0, 1, r), update);
    }

    public static IEnumerator Ease(Vector3 from, Vector3 to, EasingFunction.Ease ease, float duration, System.Action<Vector3> update)
    {
        var f = EasingFunction.GetEasingFunction(ease);
        return Run(to, duration, r => from + (to - from) * f(0, 1, r), update);
    }

    /// <summary>
    /// Eases rt.anchoredPosition. What the callers' last flag chose is not known from them; it
    /// changes nothing here.
    /// </summary>
    public static IEnumerator Move(RectTransform rt, Vector2 from, Vector2 to, EasingFunction.Ease ease, float duration, bool flag = true)
    {
        return Ease(from, to, ease, duration, p => rt.anchoredPosition = p);
    }

    private static IEnumerator Run<T>(T to, float duration, System.Func<float, T> at, System.Action<T> update)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            update(at(t / duration));
            yield return null;
        }
        update(to);
    }
}
