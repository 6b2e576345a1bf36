/*
 * List entry that shows an athlete and reports that athlete back to StreamingAthleteSelect when
 * clicked.
 */
using UnityEngine;

public class StreamingAthleteSlot : MonoBehaviour
{
    StreamingAthleteSelect UI;

    public void Init(StreamingAthleteSelect ui, Athlete athlete)
    {
        UI = ui;
        GetComponent<Ver2.AthleteBrief>().Init(athlete);
    }

    public void Click()
    {
        // The athlete is read back from the brief instead of being stored in this slot.
        UI.Select(GetComponent<Ver2.AthleteBrief>().GetInfo());
    }
}
