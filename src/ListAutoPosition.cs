/*
 * Every frame, places this rect directly below Up and directly right of Left, from each one's
 * anchored position plus its height or width.
 */
using UnityEngine;

public class ListAutoPosition : MonoBehaviour
{
    public RectTransform Up;
    public RectTransform Left;

    public void Update()
    {
        var RT = GetComponent<RectTransform>();


        if (Up)
        {
            RT.anchoredPosition = new Vector2(RT.anchoredPosition.x, Up.anchoredPosition.y - Up.rect.height);
        }
        if (Left)
        {
            RT.anchoredPosition = new Vector2(Left.anchoredPosition.x + Left.rect.width, RT.anchoredPosition.y);
        }
    }
}
