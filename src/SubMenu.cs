/*
 * Slide-up submenu toggled by Push. Opening closes the other objects tagged SubMenu, slides
 * Contents up from one height below, then chains up and down navigation through the active
 * children. Pop slides it down, deactivates it and, on a pad, may hand focus to OutButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

public class SubMenu : MonoBehaviour
{
    public RectTransform Contents;
    public GameObject OutButton;
    
    public void Push()
    {
        // Pushing an open menu acts as a toggle and closes it with focus return.
        if (gameObject.activeSelf)
        {
            Pop(true);
            return;
        }
        // This cancels a close that is still sliding, so it can't deactivate the menu that was
        // just reopened.
        StopAllCoroutines();
        gameObject.SetActive(true);
        GetComponent<UIElement>().TriggerFocus();
        StartCoroutine(OnRoutine());
    }

    IEnumerator OnRoutine()
    {
        // 他のをclose
        foreach (var obj in GameObject.FindGameObjectsWithTag("SubMenu"))
        {
            if (obj == gameObject) continue;
            obj.GetComponent<SubMenu>().Pop(false);
        }
        // One frame passes before Contents is placed one full height down and eased up.
        yield return null;
        Contents.anchoredPosition = new Vector2(0, -Contents.rect.height);
        yield return UIAnimations.Ease(-Contents.rect.height, 0, EasingFunction.Ease.EaseOutBack,0.2f, y => {
            Contents.anchoredPosition = new Vector2(0, y);
        });
        var valid = new List<Selectable>();
        for (int i = 0; i < Contents.childCount; i++)
            if (Contents.GetChild(i).gameObject.activeSelf)
                valid.Add(Contents.GetChild(i).gameObject.GetComponent<Selectable>());
        for (int i = 0; i < valid.Count; i++)
        {
            var nav = valid[i].navigation;
            // The ends stay null, so navigation stops at the first and last entries instead of
            // wrapping, and inactive children are skipped.
            nav.selectOnDown = i == valid.Count - 1 ? null : valid[i+1];
            nav.selectOnUp = i == 0 ? null : valid[i-1];
            valid[i].navigation = nav;
        }
    }

    public void Pop(bool focus)
    {
        if (!gameObject.activeSelf) return;
        StopAllCoroutines();
        // Snapping to rest makes the slide-down start from 0 even if the opening slide was cut
        // short.
        Contents.anchoredPosition = new Vector2(0, 0);
        StartCoroutine(OffRoutine(focus));
    }

    IEnumerator OffRoutine(bool focus)
    {
        yield return UIAnimations.Ease(0, -Contents.rect.height, EasingFunction.Ease.EaseInExpo,0.2f, y => {
            Contents.anchoredPosition = new Vector2(0, y);
        });
        gameObject.SetActive(false);
        if (focus && InputHandler.IsPad)
            InputHandler.Focused = OutButton;
    }
}
