/*
 * The "new scrim" list entry. A click shows a modal when no simulations remain, and otherwise
 * opens the champion selection UI.
 */
using UnityEngine;
using Syvovan.UI;

namespace Ver2
{
    public class ScrimNewSlot : MonoBehaviour
    {
        private ScrimUI SelectUI;

        public void Init(ScrimUI selectUI)
        {
            SelectUI = selectUI;
        }

        public void Click()
        {
            // Only a count of exactly zero blocks the click. Init must have run first so that
            // SelectUI is set.
            if (Store.Global.Get<TodayData>(0).RemainSimulation == 0)
            {
                Modal.Init("simulation.no_remain", null, "common.close");
                return;
            }

            SelectUI.Open();
        }
    }
}
