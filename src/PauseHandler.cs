/*
 * Toggles the pause menu with the Menu or ESC button. The game time is stopped while the menu is
 * open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Syvovan.UI;

public class PauseHandler : MonoBehaviour
{
    public InputHandler Input;
    public GameObject PauseUI;
    public GameObject Option;

    private void Start()
    {
        this.Input.BindButton(ButtonType.Menu, 0, this.TogglePause);
        this.Input.BindButton(ButtonType.ESC, 0, this.TogglePause);
    }

    public void TogglePause()
    {
        if (this.PauseUI.activeSelf)
        {
            // When the options screen is on top, only the options are closed and the game stays
            // paused.
            if (FocusStack.Top.gameObject == this.Option)
            {
                FocusStack.Pop(true);
            }
            else if (FocusStack.Top != this.PauseUI.GetComponent<CanvasGroup>())
            {
                return;
            }
            else
            {
                FocusStack.Pop(true);
                Time.timeScale = 1;
            }
        }
        else
        {
            FocusStack.Push(this.PauseUI.GetComponent<CanvasGroup>(), true);
            Time.timeScale = 0;
        }
    }

    public void Quit()
    {
        // Time.timeScale is global and carries over scene loads, so it is restored before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene("TitleScene");
    }
}
