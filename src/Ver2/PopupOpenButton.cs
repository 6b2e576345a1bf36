/*
 * Opens the assigned PopupWindow through its public Open whenever the Button on the same object is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    [RequireComponent(typeof(Button))]
    public class PopupOpenButton : MonoBehaviour
    {
        public PopupWindow Window;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                Window.Open();
            });
        }
    }
}
