/*
 * Lights the equipment badge while any crafting slot is Done or TodayData.ItemGet is not empty,
 * checked on enable and every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2 {
    public class WarnEquip : MonoBehaviour {
        [SerializeField]
        public GameObject Warn;

        private void OnEnable() {
            Update();
        }

        // Update is called once per frame
        public void Update() {
            var today = Store.Global.Get<TodayData>();
            Warn.SetActive(today.Makings.Find(r => r.State == MakingState.Done) != null || today.ItemGet.Count > 0);
        }
    }
}
