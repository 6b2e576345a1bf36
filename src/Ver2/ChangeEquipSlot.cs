/*
 * One item icon in ChangeEquipPopup. Init picks the background from whether the item is equipped,
 * greys out and locks items that are not owned, rebinds the click handler to equip the item, and
 * shows a notice if the item is in the new-item list. Hovering the slot removes that entry and
 * hides the notice.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ChangeEquipSlot : MonoBehaviour
    {
        #region Inspector Variables
        public Config Config;
        public Syvovan.UI.UILayoutConfig LayoutConfig;
        public Image Icon;
        public GameObject NormalBG;
        public GameObject SelectedBG;
        public UIEffect Gray;
        public GameObject Noti;
        public GameObject Lock;
        #endregion

        #region Member Variables
        public int Type;
        public int ID;
        #endregion

        #region Methods
        public void Init(ChangeEquipPopup popup, int type, int id)
        {
            Type = type;
            ID = id;
            ItemConfig item = Config.Items[type][id];
            
            Icon.sprite = item.Icon;
            TodayData today = Store.Global.Get<TodayData>();
            // Exactly one of the two backgrounds is active, depending on whether this id is the
            // equipped one.
            NormalBG.SetActive(today.Equip[type] != id);
            SelectedBG.SetActive(today.Equip[type] == id);
            if (today.Items[type].Contains(id))
            {
                Gray.effectMode = EffectMode.None;
                Lock.SetActive(false);
            }
            else
            {
                Lock.SetActive(true);
                Gray.effectMode = EffectMode.Grayscale;
            }

            // Drops earlier listeners so a slot that is set up again does not keep the previous
            // item's handler.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() =>
            {
                // Clicks on items that are not owned do nothing. The check uses the TodayData
                // captured when Init ran.
                if (!today.Items[type].Contains(id))
                {
                    return;
                }
                // Equips by the item's own Type field, then re-renders the popup so every slot and
                // the equipped panel update.
                today.Equip[(int)item.Type] = id;
                popup.Render();
            });

            Noti.SetActive(Store.Global.Get<TodayData>().ItemGet.Any(g => g.Item1 == type && g.Item2 == id));
        }

        private void Update()
        {
            // Runs on every frame the slot is hovered, so the entry is removed as soon as the
            // pointer or focus reaches it.
            if (GetComponent<Syvovan.UI.UIElement>().State == Syvovan.UI.UIState.Hover)
            {
                CheckNoti();
            }
        }

        public void CheckNoti()
        {
            // ItemGet holds (type, id) pairs, and this removes this slot's pair.
            Store.Global.Get<TodayData>().ItemGet.Remove((Type, ID));
            Noti.SetActive(false);
        }
        #endregion
    }
}
