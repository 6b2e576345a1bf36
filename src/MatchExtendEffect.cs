/*
 * Plays a pop-in each time the object is enabled: alpha resets to 1, scale eases from 3 to 1 over
 * 0.5 s, holds one second, fades out over 0.5 s, then the object deactivates itself so enabling it
 * again replays the effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MatchExtendEffect : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        StartCoroutine(ExtendRoutine());
    }

    IEnumerator ExtendRoutine()
    {
        RectTransform rt = GetComponent<RectTransform>();
        yield return UIAnimations.Ease(3f, 1f, EasingFunction.Ease.EaseOutExpo, 0.5f, scale => {
            rt.localScale = new Vector3(scale, scale, scale);
        });

        yield return new WaitForSeconds(1);
        
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseOutExpo, 0.5f, v => {
            GetComponent<CanvasGroup>().alpha = v;
        });
        gameObject.SetActive(false);
    }
}
