/*
 * Fills one row of the league standings table from a rank, a match result and a team. The status
 * label's localisation key is chosen from the rank alone, and every child Text is tinted with the
 * highlight colour when the team's ID is 0.
 */
using UnityEngine;
using Syvovan.UI;
using UnityEngine.UI;

namespace Ver2
{
    public class LeagueRankSlot : MonoBehaviour
    {
        public TeamLogoConfig LogoConfig;
        public UILayoutConfig Layout;
        public Text Rank;
        public Image Logo;
        public Text Name;
        public I18nLabel Record;
        public Text Kill;
        public Text Death;
        public I18nLabel State;

        public void Init(int r, MatchResult data, TeamInfo team)
        {
            Rank.text = r.ToString();
            Logo.sprite = LogoConfig.Symbol[team.Symbol];
            Name.text = team.Name;
            // The diff format always shows a sign: a set difference of 3 shows "+3", -2 shows
            // "-2", and 0 shows "+0".
            Record.SetBuildParam(
                new()
                {
                    { "win", data.Win.ToString() },
                    { "lose", data.Lose.ToString() },
                    { "diff", string.Format("{0:+#;-#;+0}", data.WinSet - data.LoseSet)}
                }
            );
            Kill.text = data.Kill.ToString();
            Death.text = data.Death.ToString();

            // Ranks 1, 2 and 3 each get their own key, 4 and 5 share the next, 6 to 8 share
            // another, and 9 or more take the last. A rank below 1 would also fall into the r <= 5
            // band.
            if (r == 1)
            {
                State.text = "ranking.state.final";
            }
            else if (r == 2)
            {
                State.text = "ranking.state.semi_final";
            }
            else if (r == 3)
            {
                State.text = "ranking.state.playoff1";
            }
            else if (r <= 5)
            {
                State.text = "ranking.state.playoff2";
            }
            else if (r <= 8)
            {
                State.text = "ranking.state.normal";
            }
            else
            {
                State.text = "ranking.state.down";
            }

            foreach (Text t in GetComponentsInChildren<Text>())
            {
                if (team.ID == 0)
                {
                    t.color = Layout.GetColor("MainSelectedYellow");
                }
            }
        }
    }
}
