/*
 * Opens a confirmation modal with yes and cancel labels. Its callback loads the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ver2
{
    public class ToTitle : MonoBehaviour
    {
        public void Click()
        {
            Syvovan.UI.Modal.Init(() =>
            {
                SceneManager.LoadScene("TitleScene");
            }, "menu.to_title", null, "common.yes", null, "common.cancel", null);
        }
    }
}
