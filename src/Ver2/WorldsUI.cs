/*
 * WorldsSlot shows one side of a MatchSchedule (logo, name and score), either at once or animated
 * through coroutines. On the animated path, a played match on today's date counts up its game
 * results at 0.3 second steps and then shows the final score. An unplayed match starts blank and
 * fills in its team after a delay in rounds other than 0. Init(TeamInfo) hides the slot for a null
 * team and highlights the name of team ID 0. WorldsView groups the slots by bracket round.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class WorldsSlot : MonoBehaviour
    {
        public UILayoutConfig LayoutConfig;
        public TeamLogoConfig LogoConfig;
        public Image Icon;
        public Text Name;
        public Text Score;
        public void Init(MatchSchedule schedule, TeamType side, bool withAni = false)
        {
            // The slot is activated first, because Init(TeamInfo) may hide it again for a null
            // team.
            gameObject.SetActive(true);
            if (withAni)
            {
                // Run can call back into this method without animation, for matches played on an
                // earlier day.
                StartCoroutine(Run(schedule, side));
                return;
            }

            if (side == TeamType.Blue)
            {
                Init(schedule.BlueTeam);
            }
            else
            {
                Init(schedule.RedTeam);
            }
            if (!schedule.IsPlaying)
            {
                Score.gameObject.SetActive(false);
                return;
            }
            Score.gameObject.SetActive(true);

            if (side == TeamType.Blue)
            {
                Score.text = schedule.BlueScore.ToString();
                // Only the winner's score is coloured; a tie leaves both scores uncoloured.
                if (schedule.BlueScore > schedule.RedScore)
                {
                    Score.color = LayoutConfig.GetColor("RankWin");
                }
            }
            else
            {
                Score.text = schedule.RedScore.ToString();
                if (schedule.RedScore > schedule.BlueScore)
                {
                    Score.color = LayoutConfig.GetColor("RankWin");
                }
            }
        }

        /// <summary>
        /// A null team hides the whole slot, not just the icon; the next Init with a schedule shows it
        /// again.
        /// </summary>
        public void Init(TeamInfo team)
        {
            if (team == null)
            {
                gameObject.SetActive(false);
                return;
            }
            Icon.gameObject.SetActive(true);
            Icon.sprite = LogoConfig.Symbol[team.Symbol];
            Name.text = team.Name;
            if (team.ID == 0)
            {
                Name.color = LayoutConfig.GetColor("MainSelectedYellow");
            }
        }

        private IEnumerator RunGame(List<GameStat> stat, TeamType side)
        {
            int blue = 0;
            int red = 0;

            foreach (GameStat s in stat)
            {
                yield return new WaitForSeconds(0.3f);
                // && binds tighter than ||, so a game counts for the schedule's blue team whenever
                // that team won it, on whichever side it played. Example: RedTeam equals
                // Schedule.BlueTeam and WinTeam is Red gives blue += 1.
                if (s.WinTeam == TeamType.Blue && s.BlueTeam == s.Schedule.BlueTeam || s.WinTeam == TeamType.Red && s.RedTeam == s.Schedule.BlueTeam)
                {
                    blue += 1;
                }
                else
                {
                    red += 1;
                }
                if (side == TeamType.Blue)
                {
                    Score.text = $"{blue}";
                }
                else
                {
                    Score.text = $"{red}";
                }
            }

            // A short pause after the last game before the caller writes the final score.
            yield return new WaitForSeconds(0.2f);
        }

        private IEnumerator Run(MatchSchedule schedule, TeamType side)
        {
            if (schedule.IsPlaying)
            {
                // A match played on another day is drawn statically with no replay.
                if (schedule.Date.Day != Store.Global.Get<TodayData>(0).Time.Day)
                {
                    Init(schedule, side);
                    yield break;
                }
                if (side == TeamType.Blue)
                {
                    Init(schedule.BlueTeam);
                }
                else
                {
                    Init(schedule.RedTeam);
                }
                Score.gameObject.SetActive(true);

                List<GameStat> stats = Store.Global.Query<GameStat>(g => g.Schedule == schedule);

                yield return RunGame(stats, side);

                // The stored final score overwrites the counted value, and the winning side is
                // coloured.
                if (side == TeamType.Blue)
                {
                    Score.text = schedule.BlueScore.ToString();
                    if (schedule.BlueScore > schedule.RedScore)
                    {
                        Score.color = LayoutConfig.GetColor("RankWin");
                    }
                }
                else
                {
                    Score.text = schedule.RedScore.ToString();
                    if (schedule.RedScore > schedule.BlueScore)
                    {
                        Score.color = LayoutConfig.GetColor("RankWin");
                    }
                }
            }
            else
            {
                // The slot is cleared before the delay, so it shows blank until its team appears.
                Score.gameObject.SetActive(false);
                Icon.gameObject.SetActive(false);
                Name.text = "";

                // Round 0 fills in at once; any other round waits 1.8 seconds first.
                if (schedule.Round != 0)
                {
                    yield return new WaitForSeconds(1.8f);
                }
                if (side == TeamType.Blue)
                {
                    Init(schedule.BlueTeam);
                }
                else
                {
                    Init(schedule.RedTeam);
                }
            }
        }
    }

    public class WorldsView : MonoBehaviour
    {
        public TeamLogoConfig LogoConfig;
        public List<WorldsSlot> R16;
        public List<WorldsSlot> R8;
        public List<WorldsSlot> R4;
        public WorldsSlot Final;
        public I18nLabel Desc;


        public void Init()
        {
            int nowSeason = Store.Global.Get<TodayData>(0).Time.Season;
            Tournament worlds = (Tournament)Store.Global.QuerySingle<Competition>(t => t is Tournament && t.Season == nowSeason);
        }
    }
}
