/*
 * Shows the news badge while any news entry needs confirmation, checked on enable and every frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2 {
    public class WarnNews : MonoBehaviour {
        [SerializeField]
        public GameObject Warn;

        private void OnEnable() {
            Update();
        }

        public void Update() {
            Warn.SetActive(Store.Global.Get<TodayData>().NewsAll.Count(n => n.NeedConfirm) > 0);
        }
    }
}
