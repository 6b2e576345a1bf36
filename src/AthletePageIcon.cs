/*
 * Swaps the Icon image between the On and Off sprites to match the given state.
 */
using UnityEngine;
using UnityEngine.UI;

public class AthletePageIcon : MonoBehaviour
{
    public Sprite On;
    public Sprite Off;
    public Image Icon;

    public void ChangeState(bool on)
    {
        if (on)
            Icon.sprite = On;
        else
            Icon.sprite = Off;
    }
}
