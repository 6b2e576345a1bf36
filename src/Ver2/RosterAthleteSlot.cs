/*
 * Row for one athlete in the roster picker. It keeps only the athlete's ID for `Toggle`.
 * `SetState` shows the focus mark and passes the same flag to the hover state of every experience
 * slot.
 */
using Syvovan.UI;
using UnityEngine;
namespace Ver2 {
public class RosterAthleteSlot : MonoBehaviour
{
    public GameObject Focused;
    private RosterContents Roster;
    private int ID;
    public void Init(RosterContents roster, Athlete athlete, bool state) {
        ID = athlete.ID;
        Roster = roster;
        GetComponent<AthleteBrief>().Init(athlete);
        SetState(state);
    }

    public void Click() {
        Roster.Toggle(ID);
    }

    public void SetState(bool isFocus) {
        Focused.SetActive(isFocus);
        foreach (var item in GetComponent<AthleteBrief>().ExpSlots) {
            item.GetComponent<UIHover>().Focused = isFocus;
        }
    }
}
}
