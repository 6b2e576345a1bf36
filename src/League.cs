using System;
using System.Collections.Generic;
using System.Linq;

/// <summary> リーグ戦 </summary>
[Serializable]
public class League : Competition
{
    /// <summary> Never created by the season flow, so it stays null. </summary>
    public Playoff Playoff;

    /// <summary>
    /// Double round robin on the calendar of TodayData.StartSeason: first-leg round r on day 7 + r,
    /// the return leg (sides swapped) on day N + 12 + r. Assumes an even number of teams.
    /// </summary>
    public override List<MatchSchedule> CreateSchedule()
    {
        var first = new List<MatchSchedule>();
        var second = new List<MatchSchedule>();
        var playerCount = Store.Global.Get<TodayData>().PlayerCount;
        var order = new List<TeamInfo>(Teams);
        int n = order.Count;
        for (int r = 0; r < n - 1; r++)
        {
            for (int i = 0; i < n / 2; i++)
            {
                // Circle method: order[0] stays, the others rotate one place each round.
                var blue = order[i];
                var red = order[n - 1 - i];
                if (i == 0 && r % 2 == 1)
                    (blue, red) = (red, blue);
                var match = new MatchSchedule
                {
                    Round = r + 1,
                    BlueTeam = blue,
                    RedTeam = red,
                    Date = new SeasonTime(Season, 7 + r),
                    Competition = this,
                    PlayerCount = playerCount,
                    NeedWin = 2,
                    MatchInfoKey = "match.intro.league",
                    MatchInfoParams = new Dictionary<string, string> { { "round", (r + 1).ToString() } },
                };
                var back = match.Invert();
                back.Round = n + r;
                back.Date = new SeasonTime(Season, n + 12 + r);
                back.MatchInfoParams = new Dictionary<string, string> { { "round", (n + r).ToString() } };
                first.Add(match);
                second.Add(back);
            }
            order.Insert(1, order[n - 1]);
            order.RemoveAt(n);
        }
        first.AddRange(second);
        return first;
    }

    /// <summary>
    /// The league ends with its last match: every pair meets twice, so N(N-1) wins in all.
    /// </summary>
    public override void ApplyMatchResult(MatchSchedule schedule, int blueScore, int redScore, int blueKill, int redKill)
    {
        base.ApplyMatchResult(schedule, blueScore, redScore, blueKill, redKill);
        if (MatchResults.Sum(r => r.Win) < Teams.Count * (Teams.Count - 1))
            return;
        IsEnd = true;
        EndDay = Store.Global.Get<TodayData>().Time.Day;
        Winner = Teams.Find(t => GetRank(t) == 1);
        Second = Teams.Find(t => GetRank(t) == 2);
    }

    /// <summary> Ranks 1 and 2 move up. An unplayed league ranks by the ID tie-break. </summary>
    public List<TeamInfo> GetPromoted()
    {
        return Teams.Where(t => GetRank(t) <= 2).OrderBy(t => GetRank(t)).ToList();
    }

    /// <summary> The last two ranks move down. </summary>
    public List<TeamInfo> GetDemoted()
    {
        return Teams.Where(t => GetRank(t) > Teams.Count - 2).OrderBy(t => GetRank(t)).ToList();
    }
}
