using UnityEngine;

/// <summary>
/// Counts a number from one value to another on this object, calling update with each whole value
/// and last with the exact end value.
/// </summary>
public class UINumberMove : MonoBehaviour
{
    public void Play(int from, int to, float duration, System.Action<int> update)
    {
        StartCoroutine(UIAnimations.Ease(from, to, EasingFunction.Ease.EaseOutCirc, duration, v => update(Mathf.RoundToInt(v))));
    }
}
