/*
 * A category button that hides itself when no champion in the current patch is left to learn in
 * its category, and locks itself when category choice isn't available.
 */
using System.Linq;
using UnityEngine;

namespace Ver2
{
    public class TrainingCategorySlot : MonoBehaviour
    {
        public ChampionCategory Category;

        TrainingCategoryPopup UI;
        public void Init(TrainingCategoryPopup ui, Athlete info)
        {
            UI = ui;

            var today = Store.Global.Get<TodayData>();
            // A category value of 0 matches every champion. A champion is counted only if the
            // athlete has no exp entry under its name yet.
            int count = Store.Global.Config.Game.GetChampionsByPatch(today.Patch)
                .Where(c => (Category == 0 || c.Category == Category) && info.GetRawExps().All(has => has.Name != c.Name))
                .Count();
            gameObject.SetActive(count > 0);
            // The Total slot stays clickable even when the facility doesn't allow category choice.
            GetComponent<UnityEngine.UI.Button>().interactable = today.Facility.CanUseCategoryNew || Category == ChampionCategory.Total;
        }
        public void Click()
        {
            UI.Select(Category);
        }
    }
}
