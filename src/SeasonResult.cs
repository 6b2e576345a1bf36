/*
 * A savable summary of one finished season. It holds the league names, promoted and demoted teams,
 * winner and runner-up with their item rewards, records and gold, and the kill and assist leaders
 * with their counts and gold amounts.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class SeasonResult : Savable
{
    public int Season;
    public int PlayerCount;
    public string Name;
    public string NextName;
    public string PreName;
    public List<TeamInfo> Promote;
    public List<TeamInfo> Demote;

    public TeamInfo Winner;
    public int WinnerItemType;
    public int WinnerItemID;
    public int WinnerWin;
    public int WinnerLose;
    public int WinnerSetDiff;
    public int WinnerGold;

    public TeamInfo Second;
    public int SecondItemType;
    public int SecondItemID;
    public int SecondWin;
    public int SecondLose;
    public int SecondSetDiff;
    public int SecondGold;

    public int KillGold;
    public int AssistGold;
    public TeamInfo MostKillTeam;
    public Athlete MostKill;
    public int KillCount;
    public TeamInfo MostAssistTeam;
    public Athlete MostAssist;
    public int AssistCount;

    public Competition Competition;
}
