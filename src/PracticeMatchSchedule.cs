/*
 * A two-player, one-win match against a chosen team, with the player's team on red.
 */
using System;

[Serializable]
public class PracticeMatchSchedule : MatchSchedule
{
    public PracticeMatchSchedule(SeasonTime date, TeamInfo enemy)
    {
        Date = date;
        // Team 0 is the player's team and plays red.
        TeamInfo my = Store.Global.Get<TeamInfo>(0);
        BlueTeam = enemy;
        RedTeam = my;
        PlayerCount = 2;
        NeedWin = 1;
        // A null Competition makes ApplyMatchResult stop before season stats and standings.
        Competition = null;
        MatchInfoKey = "";
    }
}
