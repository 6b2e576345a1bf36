/*
 * Radio group over descendant RadioItems: FocusItem shows the Focused marker on items with the
 * given Value, hides it on the rest and raises OnChangeFocus, while SelectItem and NowSelected map
 * Values to and from the EventSystem selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[Serializable]
public class RadioFocusEvent : UnityEngine.Events.UnityEvent<int>
{
}

public class RadioGroup : MonoBehaviour
{
    public RadioFocusEvent OnChangeFocus;
    public void ResetAll()
    {
        foreach (var item in GetComponentsInChildren<RadioItem>())
        {
            item.Unfocus();
        }
    }

    public int NowSelected
    {
        get
        {
            foreach (var item in GetComponentsInChildren<RadioItem>())
            {
                if (EventSystem.current.currentSelectedGameObject == item.gameObject)
                {
                    return item.Value;
                }
            }
            // -1 means no descendant item is the current selection.
            return -1;
        }
    }

    public void SelectItem(int value)
    {
        foreach (var item in GetComponentsInChildren<RadioItem>())
        {
            if (item.Value == value)
            {
                // If several items share the value, the last one found stays selected.
                EventSystem.current.SetSelectedGameObject(item.gameObject);
            }
        }
    }

    public void FocusItem(int value)
    {
        foreach (var item in GetComponentsInChildren<RadioItem>())
        {
            if (item.Value == value)
            {
                item.Focus();
            }
            else
            {
                item.Unfocus();
            }
        }

        // Raised even when no item has the value, in which case every marker is hidden.
        OnChangeFocus.Invoke(value);
    }
}
