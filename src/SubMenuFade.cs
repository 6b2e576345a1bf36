/*
 * Focus effect that slides Contents up from one height below on focus and back down on unfocus,
 * then deactivates the object once down. Each call stops the other's running animation first.
 */
using System.Collections;
using UnityEngine;
using Syvovan.UI;

public class SubMenuFade : Syvovan.UI.FocusEffect
{
    public RectTransform Contents;
    
    public override void OnEffect()
    {
        StopAllCoroutines();
        Contents.anchoredPosition = new Vector2(0, -Contents.rect.height);
        StartCoroutine(OnRoutine());
    }

    IEnumerator OnRoutine()
    {
        yield return UIAnimations.Ease(-Contents.rect.height, 0, EasingFunction.Ease.EaseOutBack,0.2f, y => {
            Contents.anchoredPosition = new Vector2(0, y);
        });
    }
    
    public override void OffEffect()
    {
        StopAllCoroutines();
        // Snapping to rest makes a half-finished opening still slide the full height down.
        Contents.anchoredPosition = new Vector2(0, 0);
        StartCoroutine(OffRoutine());
    }
    
    IEnumerator OffRoutine()
    {
        yield return UIAnimations.Ease(0, -Contents.rect.height, EasingFunction.Ease.EaseInExpo,0.2f, y => {
            Contents.anchoredPosition = new Vector2(0, y);
        });
        gameObject.SetActive(false);
    }
}
