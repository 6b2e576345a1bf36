/*
 * Builds a scrolling credits list from localization keys and scrolls it upward each frame until it
 * has passed the top, then closes through the focus stack. Start creates header and content labels
 * under View. The first section's entries are measured after a forced layout pass and given one
 * shared width so their left-aligned text lines up. OnEnable resets the scroll position, Update
 * advances it, and Close pops the focus entry that Open pushed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Syvovan;

public class Credit : MonoBehaviour
{
    public GameObject HeaderPrefab;
    public GameObject ContentsPrefab;
    public RectTransform View;
    public float Speed;

    void Start()
    {
        Create(HeaderPrefab, "credit[0].header");
        var size = I18n.Info.Table.GetSize($"credit[0].contents");
        var items = new List<GameObject>();
        for (var i = 0; i < size; i++) {
            items.Add(Create(ContentsPrefab, $"credit[0].contents[{i}]"));
        }
        // The rebuild must run before measuring so that preferredWidth reflects the laid-out
        // localized text; with no entries in section 0, Max on the empty list throws.
        LayoutRebuilder.ForceRebuildLayoutImmediate(View);
        var maxWidth = items.Max(obj => obj.GetComponent<I18nLabel>().preferredWidth);
        foreach (var item in items) {
            item.GetComponent<I18nLabel>().alignment = TextAnchor.MiddleLeft;
            var rt = item.GetComponent<RectTransform>();
            // Every entry gets the widest label's width plus 5, so widths of 120 and 90 both
            // become 125.
            rt.sizeDelta = new Vector2(maxWidth + 5, rt.sizeDelta.y);
        }

        Create(HeaderPrefab, "credit[1].header");
        size = I18n.Info.Table.GetSize($"credit[1].contents");
        for (var i = 0; i < size; i++) {
            Create(ContentsPrefab, $"credit[1].contents[{i}]");
        }

        Create(HeaderPrefab, "credit[2].header");
    }

    public void Open() {
        Syvovan.UI.FocusStack.Push(GetComponent<CanvasGroup>(), true);
    }

    public void Close() {
        Syvovan.UI.FocusStack.Pop(true);
        // The element now on top of the stack is refocused only when InputHandler reports no
        // focus.
        if (!InputHandler.Focused) {
            Syvovan.UI.FocusStack.Top.GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
        }
    }

    void OnEnable() {
        View.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
    }

    void Update() {
        var view = View.GetComponent<RectTransform>();
        view.Translate(0, Speed * Time.deltaTime, 0);

        // Closes once the view has moved 400 units beyond its own height.
        if (view.anchoredPosition.y > view.sizeDelta.y + 400) {
            Close();
        }
    }

    GameObject Create(GameObject prefab, string key) {
        var obj = Instantiate(prefab);
        obj.transform.SetParent(View.transform, false);
        // The label receives the localization key itself, not resolved text.
        obj.GetComponent<I18nLabel>().text = key;
        return obj;
    }
}
