/*
 * Radio item that shows or hides its child named Focused and, when it has a Button, asks the
 * nearest parent RadioGroup to focus its Value on click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RadioItem : SelectIndicator
{
    private GameObject Focused
    {
        get
        {
            // The child is looked up once and then cached.
            if (!focused)
                focused = transform.Find("Focused").gameObject;
            return focused;
        }
    }
    private GameObject focused;
    public int Value;

    void Start()
    {
        var btn = GetComponent<Button>();
        if (btn)
        {
            btn.onClick.AddListener(() =>
            {
                GetComponentInParent<RadioGroup>().FocusItem(Value);
            });
        }
    }

    public void Focus()
    {
        Focused.SetActive(true);
    }

    public void Unfocus()
    {
        Focused.SetActive(false);
    }

}
