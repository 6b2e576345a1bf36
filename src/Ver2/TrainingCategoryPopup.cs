/*
 * A popup that picks the champion category for an athlete's new-champion training. It falls back
 * to Total when the chosen category's slot is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ver2
{
    public class TrainingCategoryPopup : PopupWindow
    {
        [System.NonSerialized]
        Athlete Info;
        public List<TrainingCategorySlot> Slots;

        public void Open(Athlete athlete)
        {
            Info = athlete;
            Open();
        }
        public void Select(ChampionCategory category)
        {
            Info.NewChampCategory = category;
            // Slots must be ordered so that each index equals its category's enum value. A slot is
            // hidden when no champion in it is left to learn.
            if (!Slots[(int)category].gameObject.activeSelf) Info.NewChampCategory = ChampionCategory.Total;

            foreach (var slot in Slots)
            {
                slot.GetComponent<UIHover>().Focused = slot.Category == Info.NewChampCategory;
            }
        }

        protected override void OpenInternal()
        {
            foreach (var slot in Slots)
            {
                // The slots are set up before Select so that it sees their visibility as it is
                // now.
                slot.Init(this, Info);
            }
            Select(Info.NewChampCategory);
        }
    }
}
