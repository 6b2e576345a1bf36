/*
 * Sets a UIElement's visual state on enable and each LateUpdate, from the public Focused flag and
 * from whether input focus is on this object's interactable Selectable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syvovan;
using Syvovan.UI;

public class ActiveWhenPop : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

public class UIFirstFocus : MonoBehaviour
{

}

public class UIHover : MonoBehaviour
{
    UIElement Element;
    public bool Focused = false;

    public bool IsHover => InputHandler.Focused == this.gameObject && GetComponent<Selectable>() && GetComponent<Selectable>().IsInteractable();

    /// <summary>
    /// States are checked in order: Focused with hover, then Focused, then disabled, then hover,
    /// else Normal. A Selectable inside a non-interactable CanvasGroup fails IsInteractable but
    /// keeps interactable set, so it ends Normal, not Disabled.
    /// </summary>
    void UpdateState()
    {
        if (!Element) Element = this.GetComponent<UIElement>();

        bool isHover = IsHover;
        if (Focused && isHover)
        {
            Element.SetState(UIState.FocusedHover);
        }
        else if (Focused)
        {
            Element.SetState(UIState.Focused);
        }
        else if (GetComponent<Selectable>() && !GetComponent<Selectable>().interactable)
        {
            Element.SetState(UIState.Disabled);
        }
        else if (isHover)
        {
            Element.SetState(UIState.Hover);
        }
        else
        {
            Element.SetState(UIState.Normal);
        }
    }

    void OnEnable()
    {
        UpdateState();
    }

    void LateUpdate()
    {
        UpdateState();
    }
}
