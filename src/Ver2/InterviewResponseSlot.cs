/*
 * Fills one row of an interview result: the athlete's face, name key and localized answer line,
 * shown in the win colour when positive and the warning red when negative.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {
    public class InterviewResponseSlot : MonoBehaviour {
        public UILayoutConfig Config;
        public MemberLook Face;
        public I18nLabel Name;
        public I18nLabel Answer;

        public void Init(bool isPositive, InterviewResponse response) {
            if (isPositive) {
                Answer.color = Config.GetColor("RankWin");
            }
            else {
                Answer.color = Config.GetColor("WarnRed");
            }
            Face.Init(response.Look);
            Name.text = response.NameKey;
            // The key indexes the positive or negative response table with the index that was
            // rolled in InterviewContents.Answer.
            Answer.SetBuildParam(new() { { "response", $"news.interview.response.{(isPositive ? "positive" : "negative")}[{response.Answer}]" } });
        }
    }
}
