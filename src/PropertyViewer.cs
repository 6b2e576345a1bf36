/*
 * Shows the Properties object while the mouse pointer is over this element or while it holds
 * gamepad focus. When BindX is set, holding X shows it too. LateUpdate re-evaluates this every
 * frame and can raise the element above its siblings.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PropertyViewer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject Properties;

    public bool SetAsLast;
    public bool BindX;

    private bool IsIn;

    protected bool PressX;

    public void Start()
    {
        if (!BindX)
            return;

        // Needs an object tagged InputHandler in the scene; both bindings act only while this
        // object is active.
        var ih = GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>();

        ih.BindButton(ButtonType.X, h => gameObject.activeInHierarchy, OnPressX);
        ih.BindRelease(ButtonType.X, h => gameObject.activeInHierarchy, OnReleaseX);
    }

    private void OnEnable()
    {
        // Clears a held X on enable, because a release that came while the object was inactive was
        // ignored.
        PressX = false;
    }

    private void OnPressX()
    {
        PressX = true;
    }

    private void OnReleaseX()
    {
        PressX = false;
    }

    #region  OnHoverEvent

    public void OnPointerEnter(PointerEventData eventData)
    {
        IsIn = true;

        GetComponent<Syvovan.UI.UIElement>().SetState(Syvovan.UI.UIState.Hover);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsIn = false;

        GetComponent<Syvovan.UI.UIElement>().SetState(Syvovan.UI.UIState.Normal);
    }

    #endregion

    protected virtual void LateUpdate()
    {
        if (!InputHandler.IsPad)
        {
            if (PressX || IsIn)
                Properties.SetActive(true);
            else
                Properties.SetActive(false);
        }
        else
        {
            if (PressX || InputHandler.Focused == gameObject)
                Properties.SetActive(true);
            else
                Properties.SetActive(false);
        }

        // Moving to the last sibling draws this element and its popup above the others.
        if (Properties.activeSelf && SetAsLast)
            transform.SetAsLastSibling();
    }
}
