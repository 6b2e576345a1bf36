/*
 * Opens its submenu on click and keeps the button's hover highlight on while that submenu is
 * active; the submenu starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
using Syvovan;

namespace Ver2 {
    public class MainButton : MonoBehaviour {
        [SerializeField]
        public SubMenu Sub;

        void Start() {
            GetComponent<Button>().onClick.AddListener(Click);
            Sub.gameObject.SetActive(false);
        }

        void Update() {
            GetComponent<UIHover>().Focused = Sub.gameObject.activeSelf;
        }

        public void Click() {
            Sub.Push();
        }
    }
}
