/*
 * One match box in the playoff bracket, showing the blue and red teams with icons, names and
 * series scores. Init either draws the state at once or starts Run. For a series played today, Run
 * counts up the game wins one game at a time and then marks the winner. For an unplayed match it
 * shows only the blue team before revealing the pairing. The winner is marked by focusing its
 * background, colouring its score and writing a _Winner vector into this slot's own copy of the
 * line material.
 */
using System.Collections;
using System.Collections.Generic;
using Syvovan;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class PlayoffSlot : MonoBehaviour
    {
        public UILayoutConfig LayoutConfig;
        public TeamLogoConfig LogoConfig;

        public Image BlueIcon;
        public Image RedIcon;

        public Text BlueName;
        public Text RedName;
        public Text BlueScore;
        public Text RedScore;

        public Image Line;

        public UIElement BlueBG;
        public UIElement RedBG;

        /// <summary>
        /// With withAni false, an unplayed schedule hides both score labels and a played one is
        /// drawn complete by RenderAll.
        /// </summary>
        public void Init(MatchSchedule schedule, bool withAni)
        {
             if (withAni)
            {
                StartCoroutine(Run(schedule));
            }
            else
            {
                Init(schedule.BlueTeam, schedule.RedTeam);
                if (schedule.IsPlaying)
                {
                    RenderAll(schedule);
                }
                else
                {
                    BlueScore.gameObject.SetActive(false);
                    RedScore.gameObject.SetActive(false);
                }

            }
        }

        void RenderAll(MatchSchedule schedule)
        {
            BlueScore.gameObject.SetActive(true);
            RedScore.gameObject.SetActive(true);
            BlueScore.text = schedule.BlueScore.ToString();
            RedScore.text = schedule.RedScore.ToString();
            // Equal scores take the else branch, so a tie marks red as the winner.
            if (schedule.BlueScore > schedule.RedScore)
            {
                if (Line)
                {
                    // The material is instantiated before it is changed, so the edit applies only
                    // to this slot's line and leaves the shared material alone. (1,0,0,0) marks
                    // blue and (0,1,0,0) marks red.
                    Material mtr = Instantiate(Line.material);
                    mtr.SetVector("_Winner", new Vector4(1, 0, 0, 0));
                    Line.material = mtr;
                }
                BlueBG.SetState(UIState.Focused);
                BlueScore.color = LayoutConfig.GetColor("RankWin");
            }
            else
            {
                if (Line)
                {
                    Material mtr = Instantiate(Line.material);
                    mtr.SetVector("_Winner", new Vector4(0, 1, 0, 0));
                    Line.material = mtr;
                }
                RedBG.SetState(UIState.Focused);
                RedScore.color = LayoutConfig.GetColor("RankWin");
            }
        }
        
        /// <summary>
        /// Replays a series from its recorded games. It waits 0.3 s before each game, updates both
        /// score labels, and pauses 0.2 s at the end.
        /// </summary>
        IEnumerator RunGame(List<GameStat> stat)
        {
            int blue = 0;
            int red = 0;
            foreach (GameStat s in stat)
            {
                yield return new WaitForSeconds(0.3f);
                // A game's own blue and red sides need not match the schedule's. A win counts for
                // the schedule's blue team when the winning side held that team, and every other
                // game counts for red. For example, if the schedule's blue team played as red in
                // game 2 and won, blue still gains a point.
                if ((s.WinTeam == TeamType.Blue && s.BlueTeam == s.Schedule.BlueTeam)
                    || (s.WinTeam == TeamType.Red && s.RedTeam == s.Schedule.BlueTeam))
                    blue += 1;
                else
                    red += 1;

                BlueScore.text = $"{blue}";
                RedScore.text = $"{red}";
            }
        
            yield return new WaitForSeconds(0.2f);
        }

        IEnumerator Run(MatchSchedule schedule)
        {
            if (schedule.IsPlaying)
            {
                // Only the day is compared. A series from any other day is drawn in its final
                // state at once, and only today's series is animated.
                if (schedule.Date.Day != Store.Global.Get<TodayData>().Time.Day)
                {
                    Init(schedule.BlueTeam, schedule.RedTeam);
                    RenderAll(schedule);
                    yield break;
                }
                
                Init(schedule.BlueTeam, schedule.RedTeam);
                
                
                BlueScore.gameObject.SetActive(true);
                RedScore.gameObject.SetActive(true);
               
                var stat = Store.Global.Query<GameStat>(g => g.Schedule == schedule);

                yield return RunGame(stat);

                // Uses the same winner rule as RenderAll, but the line material change waits a
                // further 0.2 s after the score is coloured.
                if (schedule.BlueScore > schedule.RedScore)
                {
                    BlueBG.SetState(UIState.Focused);
                    BlueScore.color = LayoutConfig.GetColor("RankWin");
                    if (Line)
                    {
                        yield return new WaitForSeconds(0.2f);
                        Material mtr = Instantiate(Line.material);
                        mtr.SetVector("_Winner", new Vector4(1, 0, 0, 0));
                        Line.material = mtr;
                    }
                }
                else
                {
                    RedBG.SetState(UIState.Focused);
                    RedScore.color = LayoutConfig.GetColor("RankWin");
                    if (Line)
                    {
                        yield return new WaitForSeconds(0.2f);
                        Material mtr = Instantiate(Line.material);
                        mtr.SetVector("_Winner", new Vector4(0, 1, 0, 0));
                        Line.material = mtr;
                    }
                }
            }
            else
            {
                BlueScore.gameObject.SetActive(false);
                RedScore.gameObject.SetActive(false);
                Init(schedule.BlueTeam);

                // An unplayed pairing shows just the blue team for 1.8 s, then both teams, with
                // the scores still hidden.
                yield return new WaitForSeconds(1.8f);

                Init(schedule.BlueTeam, schedule.RedTeam);
            }
        }

        /// <summary>
        /// Single-team layout: the red side and both scores are hidden, and a team with ID 0 gets
        /// the highlight colour on its name.
        /// </summary>
        public void Init(TeamInfo blueTeam)
        {
            GetComponent<UILayout>().SetLayout();
            BlueIcon.sprite = LogoConfig.Symbol[blueTeam.Symbol];
            BlueName.text = blueTeam.Name;
            RedIcon.gameObject.SetActive(false);
            RedName.gameObject.SetActive(false);
            BlueScore.gameObject.SetActive(false);
            RedScore.gameObject.SetActive(false);
            if (blueTeam.ID == 0)
            {
                BlueName.color = LayoutConfig.GetColor("MainSelectedYellow");
            }
        }

        /// <summary>
        /// Both Init overloads call SetLayout first. A null red team leaves only the blue side
        /// visible. The highlight colour is only ever applied here and is never set back to another
        /// colour.
        /// </summary>
        public void Init(TeamInfo blueTeam, TeamInfo redTeam)
        {
            GetComponent<UILayout>().SetLayout();
            BlueIcon.gameObject.SetActive(true);
            BlueName.gameObject.SetActive(true);
            BlueIcon.sprite = LogoConfig.Symbol[blueTeam.Symbol];
            BlueName.text = blueTeam.Name;
            if (blueTeam.ID == 0)
            {
                BlueName.color = LayoutConfig.GetColor("MainSelectedYellow");
            }
            if (redTeam == null)
            {
                RedIcon.gameObject.SetActive(false);
                RedName.gameObject.SetActive(false);
                return;
            }
            RedIcon.gameObject.SetActive(true);
            RedName.gameObject.SetActive(true);
            RedIcon.sprite = LogoConfig.Symbol[redTeam.Symbol];
            RedName.text = redTeam.Name;
            if (redTeam.ID == 0)
            {
                RedName.color = LayoutConfig.GetColor("MainSelectedYellow");
            }
        }
    }
}
