/*
 * Popup listing past scrims. A fixed "new scrim" entry comes first, then a header and up to 30
 * ScrimStat rows if any records exist. It also shows remaining simulations against the facility
 * limit. OpenInternal builds the list from scratch. Rerender, which the result popup calls when it
 * closes, updates the counts and refreshes the record rows in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Syvovan.UI;

namespace Ver2
{
    public class ScrimListUI : PopupWindow
    {
        public GameObject SlotPrefab;

        public GameObject HeaderPrefab;

        public GameObject NewSlotPrefab;

        public UIList View;

        public ScrimUI SelectUI;

        public ScrimResultUI ResultUI;

        public I18nLabel State;

        protected override void OpenInternal()
        {
            gameObject.SetActive(true);

            // Checker tests whether an entry's child button is the object the EventSystem
            // currently has selected.
            View.Checker = (obj) =>
            {
                return obj.transform.GetComponentInChildren<UnityEngine.UI.Button>() &&
                obj.transform.GetComponentInChildren<UnityEngine.UI.Button>().gameObject == UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            };

            var today = Store.Global.Get<TodayData>(0);
            State.SetBuildParam(new Dictionary<string, string>
            {
                {"now", today.RemainSimulation.ToString() },
                {"total", today.Facility.SimulationLimit.ToString() }
            });

            var results = Store.Global.GetAll<ScrimStat>();
            // Reversing before taking 30 keeps the last 30 records the store returned, in reverse
            // order.
            results.Reverse();
            // Take already stops at the available count, so 12 records give 12 rows.
            var visible = results.Take(Mathf.Min(30, results.Count)).ToList();
            
            View.Clear();
            View.Add(NewSlotPrefab, (obj, data) =>
            {
                obj.GetComponent<ScrimNewSlot>().Init(SelectUI);
            }, 0);

            if (visible.Count > 0)
            {
                // The header is added only when at least one record exists.
                View.AddDown(HeaderPrefab, (obj, data) => { }, 0);
            }

            View.AddDownRange(SlotPrefab, (obj, data) =>
            {
                obj.GetComponent<ScrimListSlot>().Init(this, data);
            }, visible);
        }

        public void Rerender()
        {
            var today = Store.Global.Get<TodayData>(0);

            var results = Store.Global.GetAll<ScrimStat>();
            results.Reverse();
            var visible = results.Take(Mathf.Min(30, results.Count)).ToList();

            State.SetBuildParam(new Dictionary<string, string>
            {
                {"now", today.RemainSimulation.ToString() },
                {"total", today.Facility.SimulationLimit.ToString() }
            });

            // A Data.Count of 1 means only the new-scrim entry exists. The header is therefore
            // added the first time a record appears after the list opened empty.
            if (View.Data.Count == 1 && visible.Count > 0)
            {
                View.AddDown(HeaderPrefab, (obj, data) => { }, 0);
            }

            View.UpdateDownData(SlotPrefab, (obj, data) =>
            {
                obj.GetComponent<ScrimListSlot>().Init(this, data);
            }, visible, 2);
        }

        public void SelectDetail(ScrimStat stat)
        {
            ResultUI.Open(stat);
        }
    }
}
