/*
 * A news item of type 4 asking the player to set a first-team roster of MinCount to MaxCount
 * athletes for a competition season. It stays unconfirmed until IsComplete is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeroFormatter;

[Serializable]
public class RosterNews : News
{
    public int MaxCount;
    public int MinCount;
    public bool IsComplete;
    public List<int> FirstTeam;
    public string TimeKey;

    public override int Type => 4;
    public override bool NeedConfirm => !IsComplete;

    /// <summary>
    /// The first team starts as the athletes already in it, at most maxCount; the player picks
    /// minCount to maxCount.
    /// </summary>
    public RosterNews(SeasonTime date, string competitionName, int season, int minCount, int maxCount, string timeKey, List<Athlete> athletes)
        : base(date, "news.roster_" + timeKey + ".title", new Dictionary<string, string> { { "competition", competitionName }, { "season", season.ToString() } },
               "news.roster_" + timeKey + ".contents", new Dictionary<string, string> { { "competition", competitionName }, { "season", season.ToString() } })
    {
        MinCount = minCount;
        MaxCount = maxCount;
        TimeKey = timeKey;
        // Keeps the IDs of the first maxCount athletes in list order whose Belong is FirstTeam.
        // With maxCount 5 and seven such athletes, the last two are left out.
        FirstTeam = athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).Take(maxCount).Select(a => a.ID).ToList();
        IsComplete = false;
    }
}
