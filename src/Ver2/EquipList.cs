/*
 * Equipment window. When it opens, it sets up one EquipSlot per item type with that type's
 * equipped index, fills the material counts and the item-making slots, and shows the attack and
 * defence buff totals. Update rewrites the buff totals every frame so they follow changes made
 * while the window is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class EquipList : PopupWindow
    {
        #region InspectorProperties
        public List<EquipSlot> Slots;
        public List<EquipMakingSlot> Makings;
        public List<I18nLabel> MaterialCounts;
        public Text Attack;
        public Text Defence;
        #endregion

        #region Methods
        public void RenderMakings()
        {
            TodayData today = Store.Global.Get<TodayData>();
            // MaterialCounts[i] shows today.Materials[i], so the two must be in the same order.
            for (int i = 0; i < MaterialCounts.Count; ++i)
            {
                MaterialCounts[i].SetBuildParam(new Dictionary<string, string>
                {
                    { "value", today.Materials[i].ToString() }
                });
            }

            foreach (EquipMakingSlot slot in Makings)
            {
                slot.Render();
            }
        }

        protected override void OpenInternal()
        {
            TodayData today = Store.Global.Get<TodayData>();
            for (int i = 0; i < Slots.Count; ++i)
            {
                // Slots[i] is item type i and gets that type's equipped index.
                Slots[i].Init(i, today.Equip[i]);
            }

            RenderMakings();

            Attack.text = string.Format("+{0}", today.Buffs.GetAttackBuff());
            Defence.text = string.Format("+{0}", today.Buffs.GetDefenceBuff());
        }

        private void Update()
        {
            TodayData today = Store.Global.Get<TodayData>();
            Attack.text = string.Format("+{0}", today.Buffs.GetAttackBuff());
            Defence.text = string.Format("+{0}", today.Buffs.GetDefenceBuff());
        }
        #endregion
    }
}
