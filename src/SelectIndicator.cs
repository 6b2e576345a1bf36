/*
 * Shows the child named Selector while Selected and the child named Focused while IsFocus,
 * refreshed every Update, and with Recursive pushes both states down to each descendant
 * SelectIndicator. Selected is true when set through Select or when InputHandler.Focused is this
 * object, but never for a non-interactable Selectable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectIndicator : MonoBehaviour
{
    public bool Recursive = true;
    private bool IsFocus;
    private bool IsSelected;
    private GameObject Selector
    {
        get
        {
            var sel = transform.Find("Selector");
            if (sel)
                return sel.gameObject;
            return null;
        }
    }
    private GameObject Focused
    {
        get
        {
            var sel = transform.Find("Focused");
            if (sel)
                return sel.gameObject;
            return null;
        }
    }

    public void Select(bool isSelected)
    {
        IsSelected = isSelected;
        UpdateState();
    }

    public void Focus(bool isFocus)
    {
        IsFocus = isFocus;
        UpdateState();
    }

    public bool Selected
    {
        get
        {
            var sel = GetComponent<Selectable>();
            if (sel && !sel.IsInteractable())
                return false;
            return IsSelected || InputHandler.Focused == gameObject;
        }
    }

    void UpdateState()
    {
        if (Selector)
        {
            Selector.SetActive(Selected);
        }

        if (Focused)
        {
            Focused.SetActive(IsFocus);
        }

        if (!Recursive)
            return;
        // GetComponentsInChildren includes this component, hence the skip; each child's Select and
        // Focus then recurse further into its own descendants.
        foreach (var si in GetComponentsInChildren<SelectIndicator>())
        {
            if (si == this)
                continue;

            si.Select(Selected);
            si.Focus(IsFocus);
        }
    }

    void Update()
    {
        UpdateState();
    }
}
