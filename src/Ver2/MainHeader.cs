/*
 * Fills the main screen header with the team's logo and name, the current date, and the
 * competition the team is in. Everything except gold is set once in Start, while Update refreshes
 * gold every frame. SetCompetition hides the competition panel when the team has no Competition.
 * For a League it shows rank, record and set difference; for a Tournament it shows a stage label.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2 {
    public class MainHeader : MonoBehaviour {
        [SerializeField]
        public Config Config;
        [SerializeField]
        public TeamLogoConfig LogoConfig;
        [SerializeField]
        public Image TeamLogo;
        [SerializeField]
        public Text TeamName;
        [SerializeField]
        public I18nLabel State;
        [SerializeField]
        public I18nLabel Date;
        [SerializeField]
        public Text Gold;
        [SerializeField]
        public Image LeagueLogo;
        [SerializeField]
        public I18nLabel Competition;
        [SerializeField]
        public GameObject CompetitionPanel;

        private void Start() {
            var team = Store.Global.Get<TeamInfo>();

            // Logo
            TeamLogo.sprite = LogoConfig.Symbol[team.Symbol];
            TeamName.text = team.Name;

            // League
            SetCompetition();

            var today = Store.Global.Get<TodayData>();
            Date.SetBuildParam(new Dictionary<string, string>() {
                { "year", today.Time.Season.ToString() },
                { "month", today.Time.MonthStr },
                { "week", today.Time.Week.ToString() },
            });
        }

        void SetCompetition() {
            var today = Store.Global.Get<TodayData>();
            var team = Store.Global.Get<TeamInfo>();
            // If Participating is not a Competition, the as cast yields null and the panel is
            // hidden.
            var comp = team.Participating as Competition;
            if(comp == null) {
                CompetitionPanel.SetActive(false);
                return;
            }

            LeagueLogo.sprite = Config.GetCompetitionConfigByLevel(comp.Info.Level).Logo;
            Competition.SetBuildParam(new Dictionary<string, string>() {
                { "year", today.Time.Season.ToString() },
                { "league", comp.Info.Name },
            });

            if (comp is League l) {
                var result = l.GetMatchResult(team);
                State.text = "main_header.league";
                // Set difference uses +#;-#;+0, so 12 sets won and 9 lost shows +3, and an even
                // count shows +0.
                State.SetBuildParam(new Dictionary<string, string>() {
                    { "rank", l.GetRank(team).ToString() },
                    { "win", result.Win.ToString() },
                    { "lose", result.Lose.ToString() },
                    { "diff", (result.WinSet - result.LoseSet).ToString("+#;-#;+0") },
                });
            } else if (comp is Tournament tour) {
                // Checks run from Winner and Second down through TeamOrder[3], [2] and [1]. The
                // first match picks the label, and a team found in none of them gets worlds0.
                if (tour.Winner == team) {
                    State.text = "main_header.worlds5";
                } else if (tour.Second == team) {
                    State.text = "main_header.worlds4";
                } else if (tour.TeamOrder[3].Contains(team)) {
                    State.text = "main_header.worlds3";
                } else if (tour.TeamOrder[2].Contains(team)) {
                    State.text = "main_header.worlds2";
                } else if (tour.TeamOrder[1].Contains(team)) {
                    State.text = "main_header.worlds1";
                } else {
                    State.text = "main_header.worlds0";
                }
            }
        }

        void Update() {
            var today = Store.Global.Get<TodayData>();
            Gold.text = today.Gold.ToString();
        }
    }
}
