/*
 * Holds one scheduled match between two teams and its final set scores and kills. ApplyMatchResult
 * records the result once, publishes events when team ID 0 plays, and passes the result on to the
 * competition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeroFormatter;

[Serializable]
public class MatchSchedule : Savable
{
    public int Round;
    [Reference]  public TeamInfo BlueTeam;
    [Reference]  public TeamInfo RedTeam;
    public SeasonTime Date;
    [Reference]  public Competition Competition;
    public int PlayerCount;
    public bool IsPlaying;
    public bool IsNotified;
    public int NeedWin;
    public int BlueScore;
    public int RedScore;
    public int BlueKill;
    public int RedKill;
    public string MatchInfoKey;
    public Dictionary<string, string> MatchInfoParams;
    public float Progress;
    /// <summary>
    /// Builds the localized match text from MatchInfoKey and its parameters each time it is read.
    /// </summary>
    public string MatchInfo => new I18nString(MatchInfoKey, I18n.Info.Table, false).Build(MatchInfoParams);
    /// <summary>
    /// Null until ApplyMatchResult sets IsPlaying. Equal scores give RedTeam.
    /// </summary>
    public TeamInfo Winner
    {
        get
        {
            if (!IsPlaying) return null;
            return (BlueScore > RedScore ? BlueTeam : RedTeam);
        }
    }
    /// <summary>
    /// Equal scores give RedTeam here as well.
    /// </summary>
    public TeamInfo Loser
    {
        get
        {
            if (!IsPlaying) return null;
            return (BlueScore < RedScore ? BlueTeam : RedTeam);
        }
    }

    /// <summary>
    /// Swaps the sides and copies the setup fields but not the scores, kills, flags or progress.
    /// MatchInfoParams points to the same dictionary.
    /// </summary>
    public MatchSchedule Invert()
    {
        return new MatchSchedule()
        {
            Round = Round,
            BlueTeam = RedTeam,
            RedTeam = BlueTeam,
            Date = Date,
            NeedWin = NeedWin,
            PlayerCount = PlayerCount,
            Competition = Competition,
            MatchInfoKey = MatchInfoKey,
            MatchInfoParams = MatchInfoParams,
        };
    }

    public void ApplyMatchResult(int blueScore, int redScore, int blueKill, int redKill)
    {
        // A second call returns here, so a result is applied only once.
        if (IsPlaying) return;
        IsPlaying = true;
        Progress = 1.0f;
        BlueScore = blueScore;
        RedScore = redScore;
        BlueKill = blueKill;
        RedKill = redKill;

        if (BlueTeam?.ID == 0 || RedTeam?.ID == 0)
        {
            // Collects the IDs of every GameStat whose Schedule is this match.
            List<GameStat> stat = Store.Global.Query<GameStat>(g => g.Schedule == this);
            EventHandler.Publish(new MatchGameSetEvent()
            {
                GameStatIDs = stat.Select(s => s.ID).ToList()
            });
        }

        // Matches without a competition, such as practice, skip season stats, win events and
        // standings.
        if (Competition == null) return;

        if (BlueTeam.ID == 0) Store.Global.Get<TodayData>().NowSeasonStat.ApplyMatch(blueScore, redScore);
        if (RedTeam.ID == 0) Store.Global.Get<TodayData>().NowSeasonStat.ApplyMatch(redScore, blueScore);
        if (BlueTeam.ID == 0 && blueScore > redScore) EventHandler.Publish(new MatchWinEvent() { MySet = blueScore, EnemySet = redScore });
        if (RedTeam.ID == 0 && redScore > blueScore) EventHandler.Publish(new MatchWinEvent() { MySet = redScore, EnemySet = blueScore });

        // The competition receives the result last, after the season stats and events.
        Competition.ApplyMatchResult(this, blueScore, redScore, blueKill, redKill);
    }

    public override string ToString()
    {
        // Shows the two team IDs, blue first.
        return string.Format("{0} vs {1}", BlueTeam.ID, RedTeam.ID);
    }
}
