/*
 * Drives a ScrollRect's scrollbars from code: per-frame moves scaled by Time.deltaTime, jumps to a
 * position given in content units, and scrolling just enough to reveal a range. Vertical positions
 * count downward from the top, while a vertical scrollbar value of 1 is the top, so SetY and
 * ViewStartY invert it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleScroll : MonoBehaviour
{
    public float Speed;

    public void MoveUp()
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        float height = sr.viewport.rect.height;
        // Speed is content units per second, turned into a scrollbar fraction by dividing by the
        // scrollable distance; content 1000 tall in a 400 viewport leaves 600, so Speed 300 moves
        // 0.5 per second.
        float remain = sr.content.rect.height - height;
        var scroll = sr.verticalScrollbar;
        scroll.value = Mathf.Clamp(scroll.value + Speed / remain * Time.deltaTime, 0, 1);
    }

    public void MoveDown()
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        float height = sr.viewport.rect.height;
        float remain = sr.content.rect.height - height;
        var scroll = sr.verticalScrollbar;
        scroll.value = Mathf.Clamp(scroll.value - Speed / remain * Time.deltaTime, 0, 1);
    }

    public void MoveToEnd()
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        // A vertical scrollbar value of 0 is the bottom of the content.
        sr.verticalScrollbar.value = 0;
    }

    public void MoveLeft()
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        var scroll = sr.horizontalScrollbar;
        // Unlike the vertical moves, Speed here is a scrollbar fraction per second.
        scroll.value = Mathf.Clamp(scroll.value - Speed * Time.deltaTime, 0, 1);
    }

    public void MoveRight()
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        var scroll = sr.horizontalScrollbar;
        scroll.value = Mathf.Clamp(scroll.value + Speed * Time.deltaTime, 0, 1);
    }

    //Set Point X
    public void SetX(float x)
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        float width = sr.viewport.rect.width;
        float remain = sr.content.rect.width - width;
        float value = Mathf.Clamp(x / remain, 0, 1);
        sr.horizontalScrollbar.value = value;
    }

    public void SetY(float y)
    {
        var sr = GetComponent<ScrollRect>();
        if (!sr)
            return;

        float height = sr.viewport.rect.height;
        float remain = sr.content.rect.height - height;
        float value = Mathf.Clamp(y / remain, 0, 1);
        sr.verticalScrollbar.value = 1 - value;
    }

    public float ViewStartY()
    {
        var sr = GetComponent<ScrollRect>();
        float height = sr.viewport.rect.height;
        float remain = sr.content.rect.height - height;
        return (1 - sr.verticalScrollbar.value) * remain;
    }

    public void AdjustY(float startY, float endY)
    {
        var sr = GetComponent<ScrollRect>();
        var currentViewStart = ViewStartY();
        var currentViewEnd = currentViewStart + sr.viewport.rect.height;
        // Scrolls the least needed, aligning the top when the range starts above the view; with a
        // 400 viewport showing 100–500, a range 480–540 gives SetY(140).
        if (startY < currentViewStart)
        {
            SetY(startY);
            return;
        }
        if (currentViewEnd < endY)
        {
            SetY(endY - sr.viewport.rect.height);
            return;
        }
    }
}
