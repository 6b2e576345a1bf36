/*
 * Each Update, sets this header's width to the ScrollRect content width, keeping its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollHeader : MonoBehaviour
{
    public ScrollRect Rect;
    void Update()
    {
        var rect = GetComponent<RectTransform>();
        var size = rect.sizeDelta;
        rect.sizeDelta = new Vector2(Rect.content.rect.width, size.y);
    }
}
