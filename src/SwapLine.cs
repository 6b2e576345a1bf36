/*
 * Draws a swap marker between two hovered athlete slots: an indicator centred between them and an
 * upper and a lower bar filling the remaining gap. All positions are taken from the slots'
 * anchored y values, moved down by half of the first slot's height.
 */
using UnityEngine;

public class SwapLine : MonoBehaviour
{
    public RectTransform Up;
    public RectTransform Down;
    public RectTransform Indicator;

    public void Render(MatchAthleteSlot hover1, MatchAthleteSlot hover2)
    {
        // Hides the line when both slots are the same or either one is missing.
        if (hover1 == hover2 || !hover1 || !hover2)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        RectTransform rt1 = hover1.GetComponent<RectTransform>();
        RectTransform rt2 = hover2.GetComponent<RectTransform>();

        float offset = (rt1.rect.height * 0.5f);

        float max = Mathf.Max(rt1.anchoredPosition.y, rt2.anchoredPosition.y) - offset;
        float min = Mathf.Min(rt1.anchoredPosition.y, rt2.anchoredPosition.y) - offset;

        // Each bar gets half of the gap left after the indicator and 10 units. For max 100, min
        // −100 and an indicator 20 high, that is (200−20−10)/2 = 85.
        float height = (max - min - Indicator.rect.height - 10f) * 0.5f;

        // The indicator sits at the midpoint between the two slots.
        Indicator.anchoredPosition = new Vector2(Indicator.anchoredPosition.x, (max + min) * 0.5f);

        Up.anchoredPosition = new Vector2(Up.anchoredPosition.x, max);
        Up.sizeDelta = new Vector2(Up.sizeDelta.x, height);

        Down.anchoredPosition = new Vector2(Down.anchoredPosition.x, min);
        Down.sizeDelta = new Vector2(Down.sizeDelta.x, height);
    }
}
