/*
 * Modal dialog. Open runs the setup callback, stores the yes and close callbacks, pushes its
 * canvas group on the focus stack and selects YesButton. Yes closes the dialog and then calls
 * onYes, and losing canvas focus calls onClose.
 */
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

public class ModalView : MonoBehaviour
{
    public delegate void ModalAction();
    
    private ModalAction OnYes;
    private ModalAction OnClose;

    public GameObject YesButton;    // フォーカス用

    public void OnCanvasGroupUnfocused()
    {
        OnClose();
    }

    public void Open(ModalAction onOpen, ModalAction onYes, ModalAction onClose)
    {
        onOpen();
        OnYes = onYes;
        OnClose = onClose;
        FocusStack.Push(GetComponent<CanvasGroup>(), true);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(YesButton);
    }

    public void Yes()
    {
        Close();
        OnYes();
    }

    public void Close()
    {
        FocusStack.Pop(false);
        gameObject.SetActive(false);
    }

}
