/*
 * Selectable that toggles into an editing state: Focus swaps the selected color to FocusedColor
 * and turns navigation off so axis input stays here, and Navigate turns left and right moves into
 * OnLeftSelect and OnRightSelect messages to this GameObject. Defocus restores the color and
 * navigation saved in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Left/RightNベトするのでLRSelector
/// </summary>
public class LRSelector : Selectable
{
    public Color FocusedColor;

    private bool isFocused = false;
    private Navigation nav;
    protected override void Start() {
        base.Start();
        this.nav = this.navigation;
        selectedColor = colors.selectedColor;
        this.off = new Navigation(){
            mode = Navigation.Mode.None
        };
    }
    public void Toggle(BaseEventData e)
    {
        if (this.isFocused)
        {
            this.Defocus(e);
        }
        else
        {
            this.Focus(e);
        }
    }
    private Color selectedColor;
    public void Focus(BaseEventData e)
    {
        // The guards make repeated Focus or Defocus calls no-ops.
        if (this.isFocused) return;
        
        this.isFocused = true;

        var colors = this.colors;
        colors.selectedColor = FocusedColor;
        this.colors = colors;

        this.navigation = this.off;
    }
    private Navigation off;
    public void Defocus(BaseEventData e)
    {
        if (!this.isFocused) return;

        var colors = this.colors;
        colors.selectedColor = selectedColor;
        this.colors = colors;
        
        this.isFocused = false;

        this.navigation = this.nav;
    }

    public void Navigate(BaseEventData e)
    {
        AxisEventData e1 = e as AxisEventData;
        // Moves are ignored until Focus is called, and events that are not AxisEventData are
        // ignored.
        if (!isFocused || e1 == null)
            return;
        if (e1.moveDir == MoveDirection.Left)
        {
            Left();
        }
        if (e1.moveDir == MoveDirection.Right)
        {
            Right();
        }
    }

    public void Left()
    {
        // SendMessage needs a receiver on this GameObject; without one Unity logs an error.
        SendMessage("OnLeftSelect");
    }

    public void Right()
    {
        SendMessage("OnRightSelect");
    }
}
