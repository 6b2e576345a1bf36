/*
 * A single notification card. RunAni slides it in after a delay of 0.2 s per index, and Update
 * reapplies parameters from an optional ParamBuilder to both labels whenever its detector reports
 * a change.
 */
using System.Collections;
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class NotificationSlot : MonoBehaviour
    {
        public I18nLabel Title;
        public I18nLabel Contents;

        public ParamBuilder Builder;

        public void RunAni(int index)
        {
            StartCoroutine(NotiAnimation(index * 0.2f));
        }

        IEnumerator NotiAnimation(float delay)
        {
            // The card is first moved to x = 116, keeping its y. After the delay it eases back to
            // x = 0 over 0.8 s with an elastic overshoot.
            GetComponent<RectTransform>().anchoredPosition = new Vector2(116f, GetComponent<RectTransform>().anchoredPosition.y);
            yield return new WaitForSeconds(delay);
            yield return UIAnimations.Ease(116f, 0f, EasingFunction.Ease.EaseOutElastic, 0.8f,
                x => GetComponent<RectTransform>().anchoredPosition = new Vector2(x, GetComponent<RectTransform>().anchoredPosition.y)
            );
        }

        void Update()
        {
            if (Builder == null)
                return;

            if (!Builder.Detect.IsChanged())
                return;

            var param = Builder.Builder();

            Title.SetBuildParam(param);
            Contents.SetBuildParam(param);
        }
    }
}
