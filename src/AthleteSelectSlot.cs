/*
 * Opens athlete selection for one slot. Click marks the slot focused and pushes the Athletes
 * canvas group onto FocusStack. OnSelectAthlete stores the choice, pops that group and clears the
 * focus.
 */
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AthleteSelectSlot : MonoBehaviour
{
    [System.NonSerialized]
    protected Athlete Selected;

    protected CanvasGroup Athletes
    {
        // The group is found by tag on every access, so an object tagged "Athletes" with a
        // CanvasGroup must exist.
        get { return GameObject.FindGameObjectWithTag("Athletes").GetComponent<CanvasGroup>(); }
    }
    
    public Athlete GetSelected()
    {
        return Selected;
    }

    public void Click()
    {
        GetComponent<SelectIndicator>().Focus(true);
        FocusStack.Push(Athletes);
    }

    public virtual void OnCloseAthlete()
    {
        GetComponent<SelectIndicator>().Focus(false);
    }

    public virtual void OnSelectAthlete(Athlete athlete)
    {
        Selected = athlete;
        FocusStack.Pop();
        OnCloseAthlete();
    }
}
