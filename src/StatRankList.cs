/*
 * Builds the kill or assist leaderboard for a competition. Each comparer orders players by the
 * stat ascending and, on ties, puts more sets first. StatRankList sorts a copy of the results and
 * reverses it, so the highest stat comes first and, among equals, the player with fewer sets
 * leads. The shown rank comes from the competition itself rather than from list position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KillCompare : IComparer<PlayerResult>
{
    public int Compare(PlayerResult x, PlayerResult y)
    {
        if (x.Kill < y.Kill)
        {
            return -1;
        }
        else if (x.Kill > y.Kill)
        {
            return 1;
        }

        // With equal stats, the player with more sets compares smaller. After Reverse, two 10-kill
        // players with 4 and 6 sets list the 4-set player first.
        if (x.Set > y.Set)
        {
            return -1;
        }
        else if (x.Set < y.Set)
        {
            return 1;
        }

        return 0;
    }
}

public class AssistCompare : IComparer<PlayerResult>
{
    public int Compare(PlayerResult x, PlayerResult y)
    {
        if (x.Assist < y.Assist)
        {
            return -1;
        }
        else if (x.Assist > y.Assist)
        {
            return 1;
        }

        if (x.Set > y.Set)
        {
            return -1;
        }
        else if (x.Set < y.Set)
        {
            return 1;
        }

        return 0;
    }
}

public class StatRankList : MonoBehaviour
{
    public List<StatRankSlot> Ranks;
    public StatType Type;

    public void Init(Competition info)
    {
        var results = new List<PlayerResult>(info.PlayerResults);

        IComparer<PlayerResult> comparer = GetComparer();
        results.Sort(comparer);
        results.Reverse();

        // PlayerResults must hold at least Ranks.Count entries, or results[i] throws.
        for (int i = 0; i < Ranks.Count; i++)
        {
            // The rank number is asked from the competition, so the shown rank can differ from the
            // row order.
            Ranks[i].Init(
                GetRank(info, results[i].Athlete),
                results[i].Athlete.Name,
                GetValue(results[i]),
                results[i].Athlete.Look.Hair,
                results[i].Athlete.Team);
        }
    }

    private int GetRank(Competition info, Athlete athlete)
    {
        switch (Type)
        {
            case StatType.Kill: return info.GetKillRank(athlete);
            default: return info.GetAssistRank(athlete);
        }
    }


    private IComparer<PlayerResult> GetComparer()
    {
        switch (Type)
        {
            case StatType.Kill: return new KillCompare();
            case StatType.Assist: return new AssistCompare();
            // Only Kill and Assist are supported; any other Type throws here before any slot is
            // filled.
            default: throw new InvalidOperationException();
        }
    }

    private string GetValue(PlayerResult result)
    {
        switch (Type)
        {
            case StatType.Kill: return result.Kill.ToString();
            case StatType.Assist: return result.Assist.ToString();
            default: return "";
        }
    }

}
