/*
 * Focus effect that animates a window. When turned on, it rises 20 units from below while fading
 * in. When turned off, it sinks back while fading out, then deactivates the object. Each call
 * stops any running animation first, so the two never overlap.
 */
using System.Collections;
using System.Collections.Generic;
using Syvovan.UI;
using UnityEngine;

public class PopupFade : FocusEffect
{
    public RectTransform Window;

    Vector2 Pos;
    Vector2 Down;

    public void Start()
    {
        Pos = Window.anchoredPosition;
        Down = Pos;
        // Pos and Down are captured here, so Window must be at its resting position when Start
        // runs.
        Down.y -= 20;
    }

    public override void OnEffect()
    {
        StopAllCoroutines();
        Window.anchoredPosition = Down;
        Window.GetComponent<CanvasGroup>().alpha = 0;
        StartCoroutine(OnRoutine());
    }

    IEnumerator OnRoutine()
    {
        yield return UIAnimations.Ease(0.0f, 1.0f, EasingFunction.Ease.EaseOutQuad, 0.2f, (r) =>
        {
            Window.anchoredPosition = Vector2.Lerp(Down, Pos, r);
            Window.GetComponent<CanvasGroup>().alpha = r;
        });
        // Pins the exact final position and alpha once the ease ends.
        Window.anchoredPosition = Pos;
        Window.GetComponent<CanvasGroup>().alpha = 1;
    }

    public override void OffEffect()
    {
        StopAllCoroutines();
        Window.anchoredPosition = Pos;
        Window.GetComponent<CanvasGroup>().alpha = 1;
        StartCoroutine(OffRoutine());
    }

    IEnumerator OffRoutine()
    {
        yield return UIAnimations.Ease(1.0f, 0.0f, EasingFunction.Ease.EaseInQuad, 0.2f, (r) =>
        {
            // Here r runs from 1 to 0, so the same Lerp moves the window from Pos toward Down.
            Window.anchoredPosition = Vector2.Lerp(Down, Pos, r);
            Window.GetComponent<CanvasGroup>().alpha = r;
        });
        Window.anchoredPosition = Down;
        Window.GetComponent<CanvasGroup>().alpha = 0;
        gameObject.SetActive(false);
    }
}
