/*
 * Alert dialog: when its canvas group gains focus it selects the close button, and closing pops
 * the focus stack.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using Syvovan.UI;

public class AlertPanel : MonoBehaviour
{
    public GameObject CloseButton;

    public void OnCanvasGroupFocused()
    {
        EventSystem.current.SetSelectedGameObject(this.CloseButton);
    }

    public void Close()
    {
        FocusStack.Pop(true);
    }
}
