/*
 * Lights the management badge every frame while the athletes' summed RemainPoint is above zero or
 * any athlete has a non-null NewChamp.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {
    public class WarnManage : MonoBehaviour {
        [SerializeField]
        public GameObject Warn;
        [SerializeField]
        public GameObject TargetWindow;
        private bool Opened;
        
        void Update() {
            Opened = Opened || TargetWindow.activeInHierarchy;
            var today = Store.Global.Get<TodayData>();
            var team = Store.Global.Get<TeamInfo>();
            var point = team.Athletes.Sum(a => a.RemainPoint);
            Warn.SetActive(point > 0 || team.Athletes.Any(a => a.NewChamp != null));
        }
    }
}
