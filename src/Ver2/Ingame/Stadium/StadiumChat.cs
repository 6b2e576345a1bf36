/*
 * Shows a random speech bubble over the stadium. Init fills a localized line with a random team,
 * one of its first-team athletes and one of that athlete's experiences. PlayChat wraps the text,
 * sizes the bubble and starts RunChat, which fades in, types the text, waits, fades out and
 * destroys the bubble. CameraSetter separately applies a stored position and orthographic size to
 * the main camera.
 */
namespace Ver2.Ingame.Stadium {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class StadiumChat: MonoBehaviour {
        [SerializeField] public float Duration = 0.5f;
        [SerializeField] public int XOff;
        [SerializeField] public float Width = 140f;
        [SerializeField] public RangeInfo YGen;

        [SerializeField] public Text Chat;

        public void Init(List<TeamInfo> teams, string key) {
            var size = I18n.Info.Table.GetSize(key);
            var idx = Random.Range(0, size);
            var data = Store.Global.Get<TodayData>(0);

            var candTeam = teams.RandomSelect(new UnityRandom());
            var cand = candTeam.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList().RandomSelect(new UnityRandom());
            // An athlete without experiences falls back to swordman, giving the champion key
            // champion.swordman.
            var exp = cand.GetExps().Count == 0? "swordman" : cand.GetExps().RandomSelect(new UnityRandom()).Name;

            var build = 
                new I18nString($"{key}[{idx}]", I18n.Info.Table, false)
                .Build(new() {
                    { "team", candTeam.Name },
                    { "name", data.CoachName },
                    { "athlete", cand.Name },
                    { "champion", "champion." + exp.ToLower() }
                });
            PlayChat(build);

            // Runs after PlayChat so sizeDelta already holds the bubble width. X keeps an XOff
            // margin on both sides of a 641-unit span; for example, a 200-wide bubble with XOff 10
            // lands between 10 and 431.
            GetComponent<RectTransform>().anchoredPosition =
                new(x: Random.Range(XOff, 641f - GetComponent<RectTransform>().sizeDelta.x - XOff), 
                    y: YGen.RandomInt());
        }

        // Determine size of background via given value.
        public void PlayChat(string text) {
            var texts = text.Split(' ');
            var sb = new System.Text.StringBuilder();
            // Fixed font size and scale 1 keep measured widths comparable to the Width budget
            // regardless of best fit or canvas scaling.
            var gen = Chat.GetGenerationSettings(new(Width, 300f));
            gen.resizeTextForBestFit = false;
            gen.resizeTextMinSize = gen.resizeTextMaxSize = gen.fontSize;
            gen.scaleFactor = 1f;

            sb.Append(texts[0]);

            foreach(var t in texts.Skip(1)) {
                sb.Append(' ');
                sb.Append(t);

                // Wrapping is greedy: when adding a word pushes the preferred width past Width
                // minus 20, the space and word are removed and re-added after a line break. A
                // single word wider than the budget still sits alone on its line.
                if (Chat.cachedTextGeneratorForLayout.GetPreferredWidth(sb.ToString(), gen) > Width - 20f) {
                    sb.Remove(sb.Length - t.Length - 1, t.Length + 1);
                    sb.AppendLine();
                    sb.Append(t);
                }
            }

            // +22 = +11 * 2, +16 = +8 * 2
            var width = Chat.cachedTextGeneratorForLayout.GetPreferredWidth(sb.ToString(), gen) + 22f;
            var height = Chat.cachedTextGeneratorForLayout.GetPreferredHeight(sb.ToString(), gen) + 16f;
            GetComponent<RectTransform>().sizeDelta = new(width, height);

            // Set new text wrapping via obtained width.
            StartCoroutine(RunChat(sb.ToString()));
        }

        IEnumerator RunChat(string text) {
            var builder = new System.Text.StringBuilder();

            // First, open gameObject.
            yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.EaseOutExpo, 0.4f, alpha => {
                GetComponent<CanvasGroup>().alpha = alpha;
            });

            // Then, apply speech bubble animation on chat.
            var perText = Duration / text.Length;
            for(var i = 0; i < text.Length; i++) {
                builder.Append(text[i]);
                Chat.text = builder.ToString();

                yield return new WaitForSeconds(perText);
            }

            // Keep chat for a while.
            yield return new WaitForSeconds(1f);
        
            // Close gameObject.
            yield return UIAnimations.Ease(1f, 0f, EasingFunction.Ease.EaseOutExpo, 0.4f, alpha => {
                GetComponent<CanvasGroup>().alpha = alpha;
            });
            // The bubble is single-use and destroys itself once faded out.
            Destroy(gameObject);
        }
    }

    [System.Serializable]
    public class CameraSetter {
        [SerializeField] public Vector3 Pos;
        [SerializeField] public float Size;

        /// <summary>
        /// Writes the stored values to Camera.main, so a camera tagged MainCamera must exist.
        /// </summary>
        public void Set() {
            Camera.main.transform.position = Pos;
            Camera.main.orthographicSize = Size;
        }
    }
}
