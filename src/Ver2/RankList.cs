/*
 * Standings popup for the participating league. The first open builds the header, the league icon
 * and one LeagueRankSlot row per match result in rank order. When the league has a playoff, it
 * also shows the tabs, initialises the PlayoffView and starts on the playoff tab. LB and RB both
 * toggle between the tabs, but only while the tabs are shown.
 */
using System;
using System.Collections.Generic;
using Syvovan;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class RankList : PopupWindow
    {
        public Config Config;
        public InputHandler Input;
        public Transform Container;
        public GameObject RankSlotPrefab;
        public I18nLabel Header;
        public PlayoffView Playoff;

        public GameObject Tabs;
        public GameObject RankTab;
        public GameObject PlayoffTab;
        public Button RankTabButton;
        public Button PlayoffTabButton;
        public GameObject LB;
        public GameObject RB;

        public Image LeagueIcon;

        bool OnPlayoff;

        void Start()
        {
            Input.BindButton(ButtonType.LB, new InputPred(h => Tabs.activeSelf), Switching);
            Input.BindButton(ButtonType.RB, new InputPred(h => Tabs.activeSelf), Switching);
        }

        public void SetPlayoff(bool playoff)
        {
            OnPlayoff = playoff;
            UpdateActiveState();
        }

        public void Switching()
        {
            OnPlayoff = !OnPlayoff;
            UpdateActiveState();
        }
        
        /// <summary>
        /// Set on the first open; later opens keep the rows built then.
        /// </summary>
        bool IsInit;
        protected override void  OpenInternal()
        {
            if (IsInit)
                return;
            
            IsInit = true;

            CompetitionInfo info = Store.Global.Get<TeamInfo>().Participating.Info;
            Header.SetBuildParam(
                new()
                {
                    {"year", Store.Global.Get<TodayData>().Time.Season.ToString()},
                    {"competition", info.Name},
                }
            );
            LeagueIcon.sprite = Config.GetCompetitionConfigByLevel(info.Level).Logo;

            League selected = Store.Global.Get<TeamInfo>().Participating as League;
            Tabs.SetActive(selected.Playoff != null);
            List<MatchResult> rank = new(selected.MatchResults);
            // Sort orders by MatchResult's comparison in ascending order, so Reverse puts the best
            // result first.
            rank.Sort();
            rank.Reverse();
            int num = 1;
            for (int i = 0; i < rank.Count; i++)
            {
                // Tied results share a number, and the next distinct result takes the following
                // number. Results A, A, B give ranks 1, 1, 2.
                if (i > 0 && rank[i].CompareTo(rank[i - 1]) < 0)
                {
                    num++;
                }
                // Teams are matched by NameKey against the result's Name.
                TeamInfo info2 = selected.Teams.Find(t => t.NameKey == rank[i].Name);
                GameObject prefab = Instantiate(RankSlotPrefab);
                prefab.GetComponent<LeagueRankSlot>().Init(num, rank[i], info2);
                prefab.transform.SetParent(Container, false);
            }

            if (Tabs.activeSelf)
            {
                Playoff.Init();
                OnPlayoff = true;
            }
            UpdateActiveState();
        }

        /// <summary>
        /// The tab being shown has its button disabled, and the LB and RB hints follow the
        /// visibility of the tabs.
        /// </summary>
        private void UpdateActiveState()
        {
            RankTab.SetActive(!OnPlayoff);
            RankTabButton.interactable = OnPlayoff;
            PlayoffTab.SetActive(OnPlayoff);
            PlayoffTabButton.interactable = !OnPlayoff;
            
            LB.SetActive(Tabs.activeSelf);
            RB.SetActive(Tabs.activeSelf);
        }
    }
}
