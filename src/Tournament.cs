using System;
using System.Collections.Generic;

/// <summary> 16-team knockout (Worlds) </summary>
[Serializable]
public class Tournament : Competition
{
    /// <summary> TeamOrder[k]: the teams that reached round k (16, 8, 4, 2). </summary>
    public List<List<TeamInfo>> TeamOrder = new List<List<TeamInfo>>();
    /// <summary> Matches[k]: round k's 8, 4, 2, 1 matches; Matches[k][i] feeds Matches[k + 1][i / 2]. </summary>
    public List<List<MatchSchedule>> Matches = new List<List<MatchSchedule>>();

    /// <summary>
    /// Pot 1 meets pot 4 and pot 2 meets pot 3; the rotations put the three league entrants
    /// (index 0 of pots 1-3) in different quarters.
    /// </summary>
    public override void Init()
    {
        base.Init();
        var info = Info as TournamentInfo;
        var first = new List<TeamInfo>();
        for (int i = 0; i < 4; i++)
        {
            first.Add(info.Seed1[i]);
            first.Add(info.Seed4[i]);
            first.Add(info.Seed2[(i + 2) % 4]);
            first.Add(info.Seed3[(i + 1) % 4]);
        }
        TeamOrder = new List<List<TeamInfo>> { first, new List<TeamInfo>(), new List<TeamInfo>(), new List<TeamInfo>() };
    }

    /// <summary>
    /// All 15 matches exist from the start; later rounds get their teams as results come in.
    /// Round of 16 on days 38 and 39, quarter-finals 40, semi-finals 41, final 42.
    /// </summary>
    public override List<MatchSchedule> CreateSchedule()
    {
        var schedules = new List<MatchSchedule>();
        var playerCount = Store.Global.Get<TodayData>().PlayerCount;
        Matches = new List<List<MatchSchedule>>();
        for (int r = 0; r < 4; r++)
        {
            var round = new List<MatchSchedule>();
            for (int i = 0; i < 8 >> r; i++)
            {
                round.Add(new MatchSchedule
                {
                    Round = r,
                    BlueTeam = r == 0 ? TeamOrder[0][2 * i] : null,
                    RedTeam = r == 0 ? TeamOrder[0][2 * i + 1] : null,
                    Date = new SeasonTime(Season, r == 0 ? 38 + i / 4 : 39 + r),
                    Competition = this,
                    PlayerCount = playerCount,
                    NeedWin = r < 2 ? 2 : 3,
                    MatchInfoKey = $"match.intro.worlds{r}",
                    MatchInfoParams = new Dictionary<string, string>(),
                });
            }
            Matches.Add(round);
            schedules.AddRange(round);
        }
        return schedules;
    }

    /// <summary>
    /// The winner moves on (blue from an even slot, red from an odd one); the final ends the
    /// tournament.
    /// </summary>
    public override void ApplyMatchResult(MatchSchedule schedule, int blueScore, int redScore, int blueKill, int redKill)
    {
        base.ApplyMatchResult(schedule, blueScore, redScore, blueKill, redKill);
        int r = schedule.Round;
        if (r == 3)
        {
            Winner = schedule.Winner;
            Second = schedule.Loser;
            IsEnd = true;
            EndDay = Store.Global.Get<TodayData>().Time.Day;
            if (Winner.ID == 0)
                EventHandler.Publish(new WorldsWinEvent());
            return;
        }
        int i = Matches[r].IndexOf(schedule);
        var next = Matches[r + 1][i / 2];
        if (i % 2 == 0)
            next.BlueTeam = schedule.Winner;
        else
            next.RedTeam = schedule.Winner;
        TeamOrder[r + 1].Add(schedule.Winner);
    }
}
