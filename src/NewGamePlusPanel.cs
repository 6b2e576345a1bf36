/*
 * Popup whose Data collects the choices made by the option rows. The Y button hides this popup and
 * opens the new-game panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusPanel : Ver2.PopupWindow
{
    /// <summary>
    /// Data is excluded from serialization, so it starts as a fresh GamePlusData.
    /// </summary>
    [System.NonSerialized]
    public GamePlusData Data = new GamePlusData();

    public Text Desc;
    public NewGamePanel Panel;
    public InputHandler Input;

    void Start() {
        Input.BindButton(ButtonType.Y, 0, Process);
    }

    public void Process() {
        gameObject.SetActive(false);
        Panel.Open();
    }
}
