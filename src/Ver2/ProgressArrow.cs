/*
 * Animates an arrow while its UIElement is hovered. Entering hover starts a loop that repeatedly
 * eases the anchored position from (-15, 0) to zero over 0.8 s with EaseOutQuart. Leaving hover
 * stops the loop and snaps the position back to zero.
 */
using System.Collections;
using Syvovan.UI;
using UnityEngine;

namespace Ver2
{
    public class ProgressArrow : MonoBehaviour
    {
        /// <summary>
        /// Holds the running enumerator. Null means no animation is running, which keeps a second
        /// coroutine from being started.
        /// </summary>
        IEnumerator AniRoutine;

        public void Update()
        {
            if (GetComponent<UIElement>().State == UIState.Hover && AniRoutine == null)
            {
                AniRoutine = RunAni();
                StartCoroutine(AniRoutine);
            }
            else if (GetComponent<UIElement>().State != UIState.Hover && AniRoutine != null)
            {
                StopCoroutine(AniRoutine);
                GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                AniRoutine = null;
            }
        }

        IEnumerator RunAni()
        {
            while (true)
            {
                yield return UIAnimations.Ease(new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, 0f), EasingFunction.Ease.EaseOutQuart, 0.8f,
                    x => GetComponent<RectTransform>().anchoredPosition = x
                );
            }
        }
    }
}
