/*
 * Shows an athlete card with its look and name. When ani is true, it activates the card and grows
 * its height from zero back to its laid-out height over 0.6 seconds with an ease-out curve.
 */
namespace Ver2.Ingame.Stadium {
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class StadiumCard: MonoBehaviour {
        [SerializeField] public MemberLook Look;
        [SerializeField] public I18nLabel Name;

        public void Run(Athlete athlete, bool ani = true) {
            Look.Init(athlete);
            Name.text = athlete.Name;
            if (!ani) return;
            gameObject.SetActive(true);

            // Read before the collapse below, since the ease needs the full height as its target.
            var height = GetComponent<RectTransform>().rect.height;

            /* Set default size to 0. */
            var rt = GetComponent<RectTransform>();
            rt.sizeDelta = new(rt.sizeDelta.x, 0f);

            StartCoroutine(RunRoutine(height));
        }

        IEnumerator RunRoutine(float height) {
            var rt = GetComponent<RectTransform>();
            yield return UIAnimations.Ease(0f, height, EasingFunction.Ease.EaseOutExpo, 0.6f, h => {
                rt.sizeDelta = new(rt.sizeDelta.x, h);
            });
        }
    }
}
