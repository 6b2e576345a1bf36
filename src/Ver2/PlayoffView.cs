/*
 * Fills the playoff bracket of the participating league. Each scheduled match gets a slot, the
 * remaining slots each show a single seeded team, and date labels are set for the scheduled
 * matches. A final label names where the league's top finisher goes next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ver2
{
    public class PlayoffView : MonoBehaviour
    {
        public Config Config;
        public TeamLogoConfig LogoConfig;

        public List<PlayoffSlot> Slots;
        public List<I18nLabel> Dates;
        public I18nLabel Worlds;
        public I18nLabel Up;


        public void Init(bool withAni = false)
        {
            League league = Store.Global.Get<TeamInfo>().Participating as League;
            Playoff playoff = league.Playoff;

            for (int i = 0; i < playoff.Schedules.Count; i++)
            {
                Slots[i].Init(playoff.Schedules[i], withAni);
            }

            // Slots past the scheduled matches take team i + 1. With 2 schedules and 4 slots,
            // slots 2 and 3 show Teams[3] and Teams[4].
            for (int i = playoff.Schedules.Count; i < Slots.Count; i++)
            {
                Slots[i].Init(playoff.Teams[i + 1]);
            }

            // The loop is bounded by both counts, so neither list is over-indexed when matches and
            // date labels differ in number.
            for (int i = 0; i < Mathf.Min(Dates.Count, playoff.Schedules.Count); i++)
            {
                Dates[i].SetBuildParam(
                    new()
                    {
                        { "year", playoff.Schedules[i].Date.Season.ToString() },
                        { "month", playoff.Schedules[i].Date.MonthStr },
                        { "week", playoff.Schedules[i].Date.Week.ToString() },
                    }
                );
            }

            // Level 4 shows the Worlds marker and its key. Any other level names the competition
            // one level up, looked up from Config.
            Worlds.gameObject.SetActive(league.Info.Level == 4);
            if (league.Info.Level == 4)
            {
                Up.text = "ranking.worlds_go";
            }
            else
            {
                CompetitionConfig next = Config.GetCompetitionConfigByLevel(league.Info.Level + 1);
                Up.text = "ranking.up";
                Up.SetBuildParam(
                    new()
                    {
                        { "league", next.Name },
                    }
                );
            }
        }
    }
}
