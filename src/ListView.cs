/*
 * Vertical list inside a ScrollRect: AddObject stacks each new item below the previous one and
 * grows the content height, Clear destroys all items, and Update keeps the content height in step
 * with the items and scrolls the selected item into view. Items with ListAutoPosition get a link
 * to the item above, set again by Reorder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class ListView : ConsoleScroll
{
    public List<GameObject> List = new List<GameObject>();
    private float LastY = 0;
    public bool NoHeightUpdate;
    public delegate bool AdjustChecker(GameObject obj);
    /// <summary>
    /// When set, Update treats the last item for which it returns true as selected, instead of the
    /// EventSystem selection.
    /// </summary>
    public AdjustChecker Checker;
    private GameObject LastSelected;
    public void Clear()
    {
        foreach (var obj in List)
        {
            Destroy(obj);
        }
        List.Clear();
        SetY(0);
        LastY = 0;
    }

    public void Reorder()
    {
        for (int i = 0; i < List.Count; i++)
        {
            var posAuto = List[i].GetComponent<ListAutoPosition>();
            if (posAuto)
            {
                if (i == 0)
                {
                    posAuto.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    posAuto.Up = null;
                }
                else
                {
                    posAuto.Up = List[i - 1].GetComponent<RectTransform>();
                }
            }
        }
    }

    public GameObject AddObject(GameObject slotPrefab)
    {
        var slot = Instantiate(slotPrefab);

        var panel = GetComponent<ScrollRect>().content;
        var slotRect = slot.GetComponent<RectTransform>();

        slotRect.SetParent(panel, false);
        slotRect.localScale = new Vector3(1, 1, 1);

        // LastY is the total height so far, so with items 30 and 50 tall the third goes at y -80.
        slotRect.anchoredPosition = new Vector2(0, -LastY);

        var posAuto = slot.GetComponent<ListAutoPosition>();
        if (posAuto && List.Count > 0)
        {
            posAuto.Up = List[List.Count - 1].GetComponent<RectTransform>();
        }

        List.Add(slot);
        LastY += slot.GetComponent<RectTransform>().rect.height;
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, LastY);
        return slot;
    }

    // Update is called once per frame
    void Update()
    {
        if (NoHeightUpdate)
            return;

        // Height becomes the lowest bottom edge of any item, truncated to an int; items 30 tall at
        // y 0 and -30 give 60.
        int height = 0;
        var rect = GetComponent<ScrollRect>();
        var panel = rect.content;
        GameObject selected = null;
        foreach (var obj in List)
        {
            var rt = obj.GetComponent<RectTransform>();
            var yEnd = -rt.anchoredPosition.y + rt.rect.height;
            height = (int)Mathf.Max(height, yEnd);

            if (Checker != null || EventSystem.current.currentSelectedGameObject == obj)
            {
                if (Checker == null || Checker(obj))
                {
                    selected = obj;
                }
            }
        }
        
        LastY = height;
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, LastY);

        // Scrolling happens only when the selection changes to a non-null item, so the view can be
        // scrolled away from a selected item.
        if (LastSelected != selected && selected != null)
        {
            var rt = selected.GetComponent<RectTransform>();
            var yEnd = -rt.anchoredPosition.y + rt.rect.height;
            AdjustY(-rt.anchoredPosition.y, yEnd);

            LastSelected = selected;
        }
    }
}
