/*
 * Popup for choosing the equipped item of one item type. Open records the type, calls Render to
 * fill the item list and the "equipped" panel, previews the equipped item, pushes focus and
 * scrolls the list to the top. Each frame, Update watches the list's selection and refreshes the
 * preview when it changes. Slots call Render again after a new item is equipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ver2
{
    public class ChangeEquipPopup : PopupWindow
    {
        #region Inspector Variables
        public Config Config;
        public Syvovan.UI.UILayoutConfig Layout;
        public UIList View;
        public GameObject SlotPrefab;
        #endregion

        #region Member Variables
        /// <summary>
        /// Item type index, used as the first index into Config.Items, TodayData.Items,
        /// TodayData.Equip and Equips.Slots.
        /// </summary>
        private int Type;

        public I18nLabel EquipName;
        public UnityEngine.UI.Text EquipDesc;
        public I18nLabel EquipCond;
        public I18nLabel ViewName;
        public UnityEngine.UI.Text ViewDesc;
        public I18nLabel ViewCond;
        public GameObject Locked;
        public EquipList Equips;

        private GameObject Selected;
        #endregion

        #region Methods
        public void Open(int type)
        {
            Type = type;
            Render();
            ItemConfig config = Config.Items[Type][Store.Global.Get<TodayData>().Equip[Type]];
            UpdateView(config);

            Syvovan.UI.FocusStack.Push(GetComponent<CanvasGroup>(), true);
            View.SetY(0);
        }

        public void Render()
        {
            List<int> ids = new List<int>();
            for (int i = 0; i < Config.Items[Type].Count; ++i)
            {
                ids.Add(i);
            }

            List<int> has = Store.Global.Get<TodayData>().Items[Type];
            // Owned items are sorted first by subtracting 100000 from their Order. For example, an
            // owned item with Order 5 sorts at -99995, ahead of an unowned item with Order 1. This
            // holds while orders stay below 100000.
            ids = ids.OrderBy(x => Config.Items[Type][x].Order - (has.Contains(x) ? 100000 : 0)).ToList();

            View.UpdateData(SlotPrefab, (GameObject obj, int data) =>
            {
                obj.GetComponent<ChangeEquipSlot>().Init(this, Type, data);
            }, ids, 0);

            // TodayData.Equip[Type] is an index into Config.Items[Type].
            ItemConfig config = Config.Items[Type][Store.Global.Get<TodayData>().Equip[Type]];
            EquipName.text = config.Key;
            EquipName.color = Layout.GetColor($"ItemLevel{config.Level}");
            EquipDesc.text = config.Desc;
            EquipCond.SetBuildParam(new Dictionary<string, string>
            {
                { "cond", config.Condition }
            });

            Equips.Slots[Type].Init(Type, Store.Global.Get<TodayData>().Equip[Type]);
        }

        private void UpdateView(ItemConfig item)
        {
            List<int> has = Store.Global.Get<TodayData>().Items[Type];
            int id = item.ID;

            ViewName.text = item.Key;
            ViewName.color = Layout.GetColor($"ItemLevel{item.Level}");
            ViewDesc.text = item.Desc;
            ViewCond.SetBuildParam(new Dictionary<string, string>
            {
                { "cond", item.Condition }
            });

            // The lock overlay is shown when the item's ID is not in the owned list.
            Locked.SetActive(!has.Contains(id));
        }

        public void Update()
        {
            // Reacts only when the selection changes. A null selection is still stored, so the
            // next real selection is seen as a change.
            if (View.Selected == Selected)
            {
                return;
            }
            Selected = View.Selected;
            if (!Selected)
            {
                return;
            }
            int id = Selected.GetComponent<ChangeEquipSlot>().ID;
            ItemConfig item = Config.Items[Type][id];
            UpdateView(item);
        }
        #endregion
    }
}
