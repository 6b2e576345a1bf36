/*
 * Displays one equipped item from Config.Items[type][id] and, when clicked, opens the
 * change-equipment popup for that item's type. Each frame, it shows a notification marker while
 * TodayData.ItemGet holds an entry whose Item1 equals the stored type.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
using UnityEngine.SceneManagement;
using ZeroFormatter;

namespace Ver2 {
    public class EquipSlot : MonoBehaviour {
        [SerializeField]
        public UILayoutConfig Layout;

        [SerializeField]
        public Config Config;
        [SerializeField]
        public I18nLabel Name;
        [SerializeField]
        public Text Desc;
        [SerializeField]
        public Image Icon;
        [SerializeField]
        public I18nLabel Type;
        [SerializeField]
        public ChangeEquipPopup Popup;
        [SerializeField]
        public GameObject Noti;

        public int TypeValue;

        public void Init(int type, int id) {
            var cfg = Config.Items[type][id];
            Type.text = $"item.type{(int)cfg.Type}";
            Name.text = cfg.Key;
            Name.color = Layout.GetColor($"ItemLevel{cfg.Level}");
            Desc.text = cfg.Desc;
            Icon.sprite = cfg.Icon;
            // Listeners are cleared first, so calling Init again replaces the click handler
            // instead of adding another.
            GetComponent<Button>().onClick.RemoveAllListeners();
            GetComponent<Button>().onClick.AddListener(() => Popup.Open((int)cfg.Type));
            TypeValue = type;
        }

        void Update() {
            Noti.SetActive(Store.Global.Get<TodayData>().ItemGet.Any(item => item.Item1 == TypeValue));
        }
    }
}
