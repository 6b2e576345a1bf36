/*
 * Base for a row of New Game Plus option buttons, customized through OnInit, OnSelect and OnHover.
 * Start gathers the child buttons in hierarchy order, wires each click to Select with its index,
 * and selects DefaultOption. Update writes the hovered button's description into the shared panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusOptions : MonoBehaviour
{
    public NewGamePlusPanel Panel;
    public Transform Container;
    public int DefaultOption = 0;

    Button[] Buttons;

    void Start()
    {
        Buttons = Container.GetComponentsInChildren<Button>();

        for (var i = 0; i < Buttons.Length; i++) {
            // The loop index is copied so that each listener captures its own value rather than
            // the final count.
            var idx = i;
            Buttons[i].onClick.AddListener(() => {
                Select(idx);
            });
            OnInit(i, Buttons[i].gameObject);
        }

        // DefaultOption must be a valid index for Buttons.
        Select(DefaultOption);
    }

    void Select(int idx) {
        for (var i = 0; i < Buttons.Length; i++) {
            // Only the chosen button is marked focused, and every other button is cleared.
            Buttons[i].GetComponent<UIHover>().Focused = (i == idx);
        }
        OnSelect(idx);
    }

    void Update() {
        for (var i = 0; i < Buttons.Length; i++) {
            if (Buttons[i].GetComponent<UIHover>().IsHover) {
                // If several buttons report hover, the last one in order decides the text.
                Panel.Desc.text = OnHover(i);
            }
        }
    }

    virtual protected string OnHover(int idx) { return ""; }
    virtual protected void OnInit(int idx, GameObject button) { }
    virtual protected void OnSelect(int idx) { }
}
