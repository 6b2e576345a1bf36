/*
 * Displays one match schedule entry: both teams' logos, names and scores, plus a normal or focused
 * background. Init stores only the schedule ID. UpdateInfo re-reads that schedule from the store
 * every frame, so score changes made elsewhere appear without calling Init again. SetFocus
 * switches the two backgrounds instantly, and FadeFocus cross-fades them over a given time.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2
{
    public class ScheduleMatchInfo : MonoBehaviour
    {
        /// <summary>
        /// -1 means Init has not run yet, and UpdateInfo returns early until a real ID is set.
        /// </summary>
        int ScheduleID = -1;

        public UILayoutConfig LayoutConfig;

        public TeamLogoConfig LogoConfig;

        public Image BlueLogo;

        public Image RedLogo;

        public Text BlueName;

        public Text RedName;


        public Text BlueScore;

        public Text RedScore;

        public Image Normal;

        public Image Focused;

        public void Init(MatchSchedule schedule)
        {
            ScheduleID = schedule.ID;

            UpdateInfo();
        }

        void UpdateInfo()
        {
            if (ScheduleID == -1)
                return;

            // Fetched fresh on each call rather than cached, so the view follows updates to the
            // stored schedule.
            var schedule = Store.Global.Get<MatchSchedule>(ScheduleID);

            if (schedule.BlueTeam != null)
            {
                BlueLogo.gameObject.SetActive(true);

                // Symbol indexes the config's sprite collection, so every team symbol must have a
                // sprite there.
                BlueLogo.sprite = LogoConfig.Symbol[schedule.BlueTeam.Symbol];
                BlueName.text = schedule.BlueTeam.Name;

                BlueScore.text = schedule.BlueScore.ToString();

                // A team with ID 0 gets the highlight colour on its name.
                if (schedule.BlueTeam.ID == 0)
                    BlueName.color = LayoutConfig.GetColor("MainSelectedYellow");

                // A score reaches the win colour once it equals the number of wins needed.
                if (schedule.BlueScore == schedule.NeedWin)
                    BlueScore.color = LayoutConfig.GetColor("RankWin");
            }
            else
            {
                // With no team assigned, the logo is hidden, a localised unknown-team name is
                // shown, and the score reads 0.
                BlueLogo.gameObject.SetActive(false);
                BlueName.text = I18n.Info.Table.Get("match.unknown");

                BlueScore.text = "0";
            }

            if (schedule.RedTeam != null)
            {
                RedLogo.gameObject.SetActive(true);

                RedLogo.sprite = LogoConfig.Symbol[schedule.RedTeam.Symbol];
                RedName.text = schedule.RedTeam.Name;

                RedScore.text = schedule.RedScore.ToString();

                if (schedule.RedTeam.ID == 0)
                    RedName.color = LayoutConfig.GetColor("MainSelectedYellow");

                if (schedule.RedScore == schedule.NeedWin)
                    RedScore.color = LayoutConfig.GetColor("RankWin");
            }
            else
            {
                RedLogo.gameObject.SetActive(false);
                RedName.text = I18n.Info.Table.Get("match.unknown");

                RedScore.text = "0";
            }
        }

        /// <summary>
        /// Refreshing every frame is what keeps the displayed scores current.
        /// </summary>
        void Update()
        {
            UpdateInfo();
        }

        public void SetFocus(bool focus)
        {
            if(focus)
            {
                Normal.color = LayoutConfig.GetColor("Transparent");
                Focused.color = LayoutConfig.GetColor("White");
            }
            else
            {
                Normal.color = LayoutConfig.GetColor("White");
                Focused.color = LayoutConfig.GetColor("Transparent");
            }
        }

        public IEnumerator FadeFocus(bool focus, float time)
        {
            // With focus set, Normal fades from White to Transparent and Focused from Transparent
            // to White. Unfocusing runs the reverse, so the end state matches SetFocus.
            var pre = focus ? LayoutConfig.GetColor("White") : LayoutConfig.GetColor("Transparent");
            var nxt = focus ? LayoutConfig.GetColor("Transparent") : LayoutConfig.GetColor("White");

            // A linear ease from 0 to 1 over time seconds, and the callback lerps both colours by
            // t.
            yield return UIAnimations.Ease(0.0f, 1.0f, EasingFunction.Ease.Linear, time, t =>
            {
                Normal.color = Color.Lerp(pre, nxt, t);
                Focused.color = Color.Lerp(nxt, pre, t);
            });
        }
    }
}
