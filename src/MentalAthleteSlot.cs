/*
 * List slot that shows an athlete through AthleteBrief and, on click, hands that athlete back to
 * the selecting popup.
 */
using UnityEngine;
using Ver2;

public class MentalAthleteSlot : MonoBehaviour
{
    MentalAthleteSelect UI;

    public void Init(MentalAthleteSelect ui, Athlete athlete)
    {
        UI = ui;
        GetComponent<AthleteBrief>().Init(athlete);
    }

    public void Click()
    {
        UI.Select(GetComponent<AthleteBrief>().GetInfo());
    }
}
