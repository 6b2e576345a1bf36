/*
 * ScheduleContents fills a localized Contents label for a given SeasonTime, using the flags in
 * TodayData.Days and the stored MatchSchedule entries. MatchContents and PracticeContents override
 * Init to show match rows instead, and forward SetFocus and FadeFocus to their ScheduleMatchInfo
 * views. The base SetFocus and FadeFocus do nothing. The checks in the base Init run in a fixed
 * order, and the first one that matches decides the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MatchContents : ScheduleContents
    {
        public Text Competition;
        public RectTransform View;
        public GameObject Prefab;

        private readonly List<GameObject> Matches = new();

        public override void Init(SeasonTime time)
        {
            SeasonTime now = Store.Global.Get<TodayData>(0).Time;
            TeamInfo team = Store.Global.Get<TeamInfo>(0);

            // The league is the current season's League that contains the player's team. The
            // matches below are filtered by the requested time.Season.
            Competition league = Store.Global.QuerySingle<Competition>(t => t is League && now.Season == t.Season && t.Teams.Contains(team));

            // Keeps tournament matches on that date, plus matches of the player's own league.
            List<MatchSchedule> matches = Store.Global.Query<MatchSchedule>(s => s.Date.Season == time.Season && s.Date.Day == time.Day
                                                                && (s.Competition is Tournament || s.Competition == league));

            // When there are no matches, both labels keep their previous text.
            if (matches.Count == 0)
            {
                return;
            }

            // The header uses the first match's competition for the whole list.
            Competition.text = $"{time.Season} {I18n.Info.Table.Get(matches[0].Competition.Info.Name)}";
            Contents.text = "schedule.contents.other_match";
            Contents.SetBuildParam(new()
            {
                { "match", matches[0].MatchInfo }
            });

            foreach (MatchSchedule s in matches)
            {
                GameObject obj = GameObject.Instantiate(Prefab);
                obj.GetComponent<ScheduleMatchInfo>().Init(s);
                obj.GetComponent<RectTransform>().SetParent(View, false);
                // Each row is kept so that SetFocus and FadeFocus can reach it.
                Matches.Add(obj);
            }
        }

        public override void SetFocus(bool focus)
        {
            foreach (GameObject m in Matches)
            {
                m.GetComponent<ScheduleMatchInfo>().SetFocus(focus);
            }
        }

        /// <summary>
        /// All fades start in parallel, then the method waits the given time once, so the caller
        /// resumes after the whole group.
        /// </summary>
        public override System.Collections.IEnumerator FadeFocus(bool focus, float time)
        {
            foreach (GameObject m in Matches)
            {
                StartCoroutine(m.GetComponent<ScheduleMatchInfo>().FadeFocus(focus, time));
            }
            yield return new WaitForSeconds(time);
        }
    }

    public class PracticeContents : ScheduleContents
    {
        public ScheduleMatchInfo Info;
        public override void Init(SeasonTime time)
        {
            MatchSchedule schedule = Store.Global.QuerySingle<MatchSchedule>(s => s.Date.Season == time.Season && s.Date.Day == time.Day);
            // The match row is hidden when the schedule has no blue team.
            Info.gameObject.SetActive(schedule.BlueTeam != null);
            if (schedule.BlueTeam != null)
            {
                Info.Init(schedule);
            }
        }

        public override void SetFocus(bool focus)
        {
            Info.SetFocus(focus);
        }

        public override System.Collections.IEnumerator FadeFocus(bool focus, float time)
        {
            yield return Info.FadeFocus(focus, time);
        }
    }

    public class ScheduleContents : MonoBehaviour
    {
        public I18nLabel Contents;

        public virtual void Init(SeasonTime time)
        {
            // Without a Contents label, this method does nothing.
            if (!Contents)
            {
                return;
            }
            // Day 48 is handled before Days is indexed.
            if (time.Day == 48)
            {
                Contents.text = "schedule.contents.end";
                return;
            }

            int days = Store.Global.Get<TodayData>(0).Days[time.Day];
            // The low three bits are read as one value: 3 shows awards and 2 shows a match. The
            // other flags are checked only when that value is neither. With days = 0x102, the
            // match branch wins and bit 0x100 is ignored.
            if ((days & 0x7) == 3)
            {
                Contents.text = "schedule.contents.awards";
                return;
            }

            if ((days & 0x7) == 2)
            {
                // Finds a match on that date where team ID 0 is on either side. The
                // null-conditional operator skips a side that has no team yet.
                MatchSchedule schedule = Store.Global.QuerySingle<MatchSchedule>(s => (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0) && s.Date.Season == time.Season && s.Date.Day == time.Day);
                if (schedule == null)
                {
                    // With no own match, the label falls back to the date's other match. If there
                    // is none, the label is left unchanged.
                    MatchSchedule otherMatch = Store.Global.QuerySingle<MatchSchedule>(s => s.Date.Season == time.Season && s.Date.Day == time.Day);
                    if (otherMatch != null)
                    {
                        Contents.text = "schedule.contents.other_match";
                        Contents.SetBuildParam(new()
                        {
                            { "match", otherMatch.MatchInfo }
                        });
                    }
                }
                else
                {
                    // Uses the blue label when team ID 0 is the blue side and the red label
                    // otherwise.
                    if (schedule.BlueTeam != null && schedule.BlueTeam.ID == 0)
                    {
                        Contents.text = "schedule.contents.blue_match";
                        Contents.SetBuildParam(new()
                        {
                            { "match", schedule.MatchInfo },
                            { "blue", schedule.BlueTeam == null ? I18n.Info.Table.Get("team.name.tbd") : schedule.BlueTeam.Name },
                            { "red", schedule.RedTeam == null ? I18n.Info.Table.Get("team.name.tbd") : schedule.RedTeam.Name }
                        });
                    }
                    else
                    {
                        Contents.text = "schedule.contents.red_match";
                        Contents.SetBuildParam(new()
                        {
                            { "match", schedule.MatchInfo },
                            { "blue", schedule.BlueTeam == null ? I18n.Info.Table.Get("team.name.tbd") : schedule.BlueTeam.Name },
                            { "red", schedule.RedTeam == null ? I18n.Info.Table.Get("team.name.tbd") : schedule.RedTeam.Name }
                        });
                    }
                }
                return;
            }

            // With days = 0x101, the low bits give 1, so this recruit check runs before the skip
            // check and wins.
            if ((days & 0x100) != 0)
            {
                Contents.text = "schedule.contents.recruit";
                return;
            }

            if ((days & 0x1) != 0)
            {
                Contents.text = "schedule.contents.skip";
                return;
            }

            // A day that matches none of the checks gets an empty label.
            Contents.text = "";
        }

        public virtual void SetFocus(bool focus)
        {

        }

        public virtual System.Collections.IEnumerator FadeFocus(bool focus, float time)
        {
            yield break;
        }
    }
}
