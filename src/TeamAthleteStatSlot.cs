/*
 * One athlete row in a team panel. It shows kill and assist totals with their ranks as small
 * ordinals, and a click passes the athlete back to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamAthleteStatSlot: MonoBehaviour
{
    public Text Kill;
    public Text Assist;

    private TeamPanel Panel;

    /// <summary>
    /// Zero and negatives get no suffix, and 11 to 13 take "th" by their last two digits; 112 gives
    /// "112th" and 22 gives "22nd".
    /// </summary>
    private string AddOrdinal(int num)
    {
        if (num <= 0) return num.ToString();
        var q = num % 100;
        if (q >= 11 && q <= 13) return num + "th";
        var r = num % 10;
        switch (r)
        {
            case 1: return num + "st";
            case 2: return num + "nd";
            case 3: return num + "rd";
            default: return num + "th";
        }
    }

    public void Init(TeamPanel panel, Athlete athlete)
    {
        Panel = panel;
        GetComponent<AthleteInfoSlot>().Init(athlete);
        var stat = athlete.Team.Participating.GetPlayerResult(athlete);
        var k = stat.Kill;
        var kr = athlete.Team.Participating.GetKillRank(athlete);
        var a = stat.Assist;
        var ar = athlete.Team.Participating.GetAssistRank(athlete);
        // Rich text such as 5<size=6>(2nd)</size>.
        Kill.text = string.Format("{0}<size=6>({1})</size>", k, AddOrdinal(kr));
        Assist.text = string.Format("{0}<size=6>({1})</size>", a, AddOrdinal(ar));
    }

    public void Click()
    {
        Panel.SelectAthlete(GetComponent<AthleteInfoSlot>().GetInfo());
    }
}
