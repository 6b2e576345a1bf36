/*
 * Lets a player swap two athlete slots: the first Select marks a slot, the second swaps it with
 * the marked one and clears the mark, and B cancels. Each LateUpdate draws the current team's swap
 * line between the selected and hovered slots.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Syvovan;
using Syvovan.UI;

public class SwapHandler : MonoBehaviour
{
    public InputHandler Input;
    public SwapLine BlueSwap;
    public SwapLine RedSwap;
    public MatchAthleteSlot Selected = null;
    public MatchAthleteSlot Hovered = null;
    TeamType Team;

    void Start()
    {
        Input.BindButton(ButtonType.B, 0, Cancel);
    }

    public void Init(TeamType team)
    {
        Selected = null;
        Hovered = null;
        Team = team;
    }

    public void Hover(MatchAthleteSlot slot)
    {
        Hovered = slot;
    }

    public void Select(MatchAthleteSlot slot)
    {
        if (Selected == null)
        {
            slot.Select();
            Selected = slot;
        }
        else
        {
            Selected.Swap(slot);
            Selected.Deselect();
            Selected = null;
        }
    }

    public void Cancel()
    {
        if (Selected)
        {
            Selected.Deselect();
        }
        Selected = null;
    }

    public void LateUpdate()
    {
        var swap = BlueSwap;
        if (Team == TeamType.Red)
        {
            swap = RedSwap;
        }

        // Drops the hover once the slot's UI element has left the Hover state, so the line stops
        // following it.
        if (Hovered != null && Hovered.GetComponent<UIElement>().State != UIState.Hover)
        {
            Hovered = null;
        }
        
        swap.Render(Selected, Hovered);
    }
}
