/*
 * Gates a menu entry by in-game day. The warning's parent is shown outside season 2021, once the
 * current day reaches Day, or whenever GamePlusData exists. On exactly that day, the badge stays
 * lit until the target window has been seen open once.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2 {
    public class ActiveByDay : MonoBehaviour {
        public int Day;
        public GameObject Warn;
        public GameObject TargetWindow;
        public bool Opened;

        public void OnEnable() {
            var gp = Store.Global.Get<GamePlusData>();
            Warn.transform.parent.gameObject.SetActive(Store.Global.Get<TodayData>().Time.Season != 2021 || Store.Global.Get<TodayData>().Time.Day >= Day || gp != null);
            if(gp != null) {
                Opened = true;
                Warn.SetActive(false);
            } else {
                Update();
            }
        }

        void Update() {
            if (Store.Global.Get<GamePlusData>() != null) {
                return;
            }
            // Opened latches true the first time TargetWindow is active and is never cleared here.
            Opened = Opened || TargetWindow.activeInHierarchy;
            if(Warn && Store.Global.Get<TodayData>().Time.Season == 2021 && Store.Global.Get<TodayData>().Time.Day == Day) {
                Warn.SetActive(!Opened);
            }
        }
    }
}
