/*
 * Sets InputHandler.Focused to this interactable object on pointer hover and clears it on exit,
 * but not while a ConsoleInputField is being edited, so hovering elsewhere does not pull focus
 * from text entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FocusHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        var sel = GetComponent<Selectable>();
        if (!sel || !sel.IsInteractable())
            return;
        if (InputHandler.Focused && InputHandler.Focused.GetComponent<ConsoleInputField>() && InputHandler.Focused.GetComponent<ConsoleInputField>().isFocused)
            return;
        InputHandler.Focused = gameObject;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Only the object that still holds focus clears it, leaving focus set by another object
        // alone.
        if (InputHandler.Focused != gameObject)
            return;

        var sel = GetComponent<Selectable>();
        if (!sel || !sel.IsInteractable())
            return;

        var inp = GetComponent<ConsoleInputField>();
        if (inp && inp.isFocused)
            return;
        InputHandler.Focused = null;
    }
}
