/*
 * Popup that lists the champions of today's patch, filtered by category. Tab buttons (through
 * ChangeCategory) and the LB and RB bumpers change the category, and InitSlots rebuilds the list
 * and disables the active tab. The bumper bindings fire only while this popup's canvas group is at
 * the top of the focus stack. This keeps them from acting while the detail popup, which binds the
 * same buttons, has focus.
 */
using Syvovan.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ChampInfoUI : PopupWindow
    {
        public Config Config;
        public List<Button> TagButtons;
        public InputHandler Input;
        public ChampDetailInfoUI Detail;
        public UIList View;
        public GameObject SlotPrefab;
        /// <summary>
        /// Kept between openings, so OpenInternal shows the category that was last chosen.
        /// </summary>
        private ChampionCategory NowCategory;

        private void Start()
        {
            Input.BindButton(ButtonType.LB, (h) => FocusStack.Top == GetComponent<CanvasGroup>(), OnLB);
            Input.BindButton(ButtonType.RB, (h) => FocusStack.Top == GetComponent<CanvasGroup>(), OnRB);
        }

        public void OpenDetail(ChampionInfo info)
        {
            Detail.Open(info);
        }

        private void OnRB()
        {
            // RB goes Total, Melee, Ranger, Magic, Priest, Assassin and back to Total, and OnLB
            // walks the same ring in reverse.
            switch (NowCategory)
            {
                case ChampionCategory.Total:
                    NowCategory = ChampionCategory.Melee;
                    break;
                case ChampionCategory.Melee:
                    NowCategory = ChampionCategory.Ranger;
                    break;
                case ChampionCategory.Ranger:
                    NowCategory = ChampionCategory.Magic;
                    break;
                case ChampionCategory.Magic:
                    NowCategory = ChampionCategory.Priest;
                    break;
                case ChampionCategory.Priest:
                    NowCategory = ChampionCategory.Assassin;
                    break;
                case ChampionCategory.Assassin:
                    NowCategory = ChampionCategory.Total;
                    break;
            }
            InitSlots(NowCategory);
            // Refocuses after the rebuild so that controller focus lands on the new list.
            GetComponent<UIElement>().TriggerFocus();
        }

        private void OnLB()
        {
            switch (NowCategory)
            {
                case ChampionCategory.Total:
                    NowCategory = ChampionCategory.Assassin;
                    break;
                case ChampionCategory.Melee:
                    NowCategory = ChampionCategory.Total;
                    break;
                case ChampionCategory.Ranger:
                    NowCategory = ChampionCategory.Melee;
                    break;
                case ChampionCategory.Magic:
                    NowCategory = ChampionCategory.Ranger;
                    break;
                case ChampionCategory.Priest:
                    NowCategory = ChampionCategory.Magic;
                    break;
                case ChampionCategory.Assassin:
                    NowCategory = ChampionCategory.Priest;
                    break;
            }
            InitSlots(NowCategory);
            GetComponent<UIElement>().TriggerFocus();
        }

        /// <summary>
        /// The int is cast straight to ChampionCategory, so a tab must pass that category's numeric
        /// value.
        /// </summary>
        public void ChangeCategory(int category)
        {
            InitSlots((ChampionCategory)category);
        }

        private void InitSlots(ChampionCategory category)
        {
            int patch = Store.Global.Get<TodayData>().Patch;
            NowCategory = category;
            List<ChampionInfo> champs = Config.Game.GetChampionsByPatch(patch)
                .Where(c => NowCategory == ChampionCategory.Total || c.Category == NowCategory)
                .ToList();

            View.Init(SlotPrefab, (GameObject obj, ChampionInfo data) =>
            {
                obj.GetComponent<ChampInfoSlot>().Init(this, data);
            }, champs);
            View.FitHeight();

            // Re-enables every tab, then disables only the current category's tab so it reads as
            // selected.
            foreach (Button tag in TagButtons)
            {
                tag.interactable = true;
            }

            // TagButtons must be ordered Total, Melee, Ranger, Magic, Priest, Assassin and hold at
            // least six entries.
            switch (NowCategory)
            {
                case ChampionCategory.Total:
                    TagButtons[0].interactable = false;
                    break;
                case ChampionCategory.Melee:
                    TagButtons[1].interactable = false;
                    break;
                case ChampionCategory.Ranger:
                    TagButtons[2].interactable = false;
                    break;
                case ChampionCategory.Magic:
                    TagButtons[3].interactable = false;
                    break;
                case ChampionCategory.Priest:
                    TagButtons[4].interactable = false;
                    break;
                case ChampionCategory.Assassin:
                    TagButtons[5].interactable = false;
                    break;
            }
        }

        protected override void OpenInternal()
        {
            InitSlots(NowCategory);
        }
    }
}
