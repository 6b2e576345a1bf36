/*
 * Chooses which standings popup to open. It opens the Worlds bracket when the team is not in a
 * League or a Tournament exists for the current season, and otherwise opens the league ranking.
 */
using Syvovan;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class RankingButton : MonoBehaviour
    {
        public PopupWindow Ranking;
        public PopupWindow Worlds;

        public void Click()
        {
            League league = Store.Global.Get<TeamInfo>().Participating as League;
            int nowSeason = Store.Global.Get<TodayData>().Time.Season;
            Competition worlds = Store.Global.QuerySingle<Competition>(t => t is Tournament && t.Season == nowSeason);
            if (league == null || worlds != null)
            {
                Worlds.Open();
            }
            else
            {
                Ranking.Open();
            }
        }
    }
}
