/*
 * On start, finds today's match that involves team ID 0 and shows Worlds only when it is a
 * tournament match in round 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class StadiumView : MonoBehaviour
{
    public GameObject Worlds;

    void Start()
    {
        var today = Store.Global.Get<TodayData>(0);
        // Matches on season and day of today's date, with either side being team 0.
        var my = Store.Global.QuerySingle<MatchSchedule>(s =>
            (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0)
            && s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day);

        Worlds.SetActive(my.Competition is Tournament && my.Round == 3);
    }
}
