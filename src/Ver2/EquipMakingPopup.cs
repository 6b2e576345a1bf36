/*
 * Lets the player choose how many of each of four materials to commit to one crafting slot, shows
 * the gold needed to buy any shortfall, and starts the craft on confirmation. Open(slot) records
 * which entry of TodayData.Makings is edited. The child MakingMaterialSlot rows change its Used
 * counts, and Render runs every frame so labels and cost follow those edits. Apply rejects an
 * empty selection or too little gold, then a confirm modal spends materials and gold and moves the
 * slot to Making.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Syvovan.UI;
using Syvovan;

namespace Ver2 {
    public class EquipMakingPopup : PopupWindow {
        public InputHandler Input;

        [SerializeField]
        public List<MakingMaterialSlot> Slots;
        [SerializeField]
        public List<I18nLabel> UsedState;
        [SerializeField]
        public List<Text> MaterialCounts;
        [SerializeField]
        public I18nLabel Term;
        [SerializeField]
        public Text Cost;
        [SerializeField]
        public EquipList Equips;
        [SerializeField]
        public Text Gold;

        int Slot;

        void Start() {
            // X resets the counts only while this popup's CanvasGroup is on top of the focus
            // stack, so the binding does nothing while another window covers it.
            Input.BindButton(ButtonType.X, (InputHandler h) => FocusStack.Top == GetComponent<CanvasGroup>(), ResetMaterial);
        }

        public void ResetMaterial() {
            var item = Store.Global.Get<TodayData>().Makings[Slot];
            for(int i = 0; i < item.Used.Length; ++i) {
                item.Used[i] = 0;
            }
        }

        public void Open(int slot) {
            Slot = slot;
            Open();
        }

        protected override void OpenInternal() {
            base.OpenInternal();

            Render();
        }

        void Render() {
            var today = Store.Global.Get<TodayData>();
            var total = today.Materials;
            var item = today.Makings[Slot];
            var cost = 0;

            for(int i = 0; i < Slots.Count; ++i) {
                Slots[i].Init(Slot);
            }

            for(int i = 0; i < UsedState.Count; ++i) {
                // When more units are committed than owned, the label switches to the buy variant.
                // The buy parameter is negative otherwise, but that label does not use it.
                if(item.Used[i] > total[i]) {
                    UsedState[i].text = "equip.making.count_buy";
                } else {
                    UsedState[i].text = "equip.making.count";
                }
                UsedState[i].SetBuildParam(new Dictionary<string, string>() {
                    {"name", $"item.material.type{i}" },
                    {"count", $"{item.Used[i]}"},
                    {"buy", $"{item.Used[i] - total[i]}" },
                });
                // Each missing unit costs 10 minus the facility's EquipCost in gold. For example,
                // EquipCost 3 with Used 5 and 2 owned gives 7 * 3 = 21. Owned surplus adds nothing
                // because of the Max(0, ...).
                cost += (10 - today.Facility.EquipCost) * Mathf.Max(0, item.Used[i] - total[i]);
            }

            for(int i = 0; i < MaterialCounts.Count; ++i) {
                MaterialCounts[i].text = $"{today.Materials[i]}"; 
            }

            Term.SetBuildParam(new Dictionary<string, string>() {
                { "week", item.ExpectTime.ToString() },
            });
            Cost.text = cost.ToString();
            Gold.text = today.Gold.ToString();
        }

        private void Update() {
            Render();
        }

        public void Apply() {
            var today = Store.Global.Get<TodayData>();
            var total = Store.Global.Get<TodayData>().Materials;
            var item = Store.Global.Get<TodayData>().Makings[Slot];
            var cost = 0;

            // The total of committed units across the four materials becomes the craft's work
            // amount.
            var need = item.Used[0] + item.Used[1] + item.Used[2] + item.Used[3];
            if (need == 0) {
                Modal.Init("equip.making.warn_material");
                return;
            }

            for (int i = 0; i < UsedState.Count; ++i) {
                // Uses the same pricing as Render, recomputed from the current counts for the gold
                // check and the charge.
                cost += (10 - today.Facility.EquipCost) * Mathf.Max(0, item.Used[i] - total[i]);
            }
            if (today.Gold < cost) {
                Modal.Init("equip.making.warn_gold");
                return;
            }

            // Everything in this callback runs only if the player confirms; cost and need are the
            // values computed when Apply ran.
            Modal.Init(() => {
                for (int i = 0; i < 4; ++i) {
                    // Stock is floored at zero, so purchased units are not taken from inventory.
                    today.Materials[i] = Mathf.Max(0, today.Materials[i] - item.Used[i]);
                }
                today.Gold -= cost;
                item.State = MakingState.Making;
                item.TotalWork = need;
                item.RemainWork = need;
                Equips.RenderMakings();
                FocusStack.Pop();
                Close();

                // With a gamepad, focus moves to the next slot's Try button when that slot exists
                // and the button is active; otherwise it goes back to the equipment list.
                if (InputHandler.IsPad) {
                    if (Slot + 1 < Equips.Makings.Count && Equips.Makings[Slot + 1].Try.activeSelf) {
                        InputHandler.Focused = Equips.Makings[Slot + 1].Try;
                    } else {
                        Equips.GetComponent<UIElement>().TriggerFocus();
                    }
                }
            }, "equip.making.confirm_go");
        }
    }
}
