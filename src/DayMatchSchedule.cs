/*
 * Groups the matches of a league round into playing days. LeagueRound holds one round's pairings
 * and can build a mirrored round through each MatchSchedule's Invert. Split then cuts the round's
 * matches into consecutive DayMatchSchedule groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

class DayMatchSchedule
{
    public readonly List<MatchSchedule> Matches = new List<MatchSchedule>();    
}

class LeagueRound
{
    /// <summary> リーグ戦の各ラウンドの対戦カード </summary>
    public readonly List<MatchSchedule> Matches;
    /// <summary> リーグ戦の各ラウンドの対戦カードのコンストラクタ </summary>
    public LeagueRound(List<MatchSchedule> Matches)
    {
        this.Matches = Matches;
    }

    /// <summary> リーグ戦の各ラウンドの対戦カードを反転する </summary>
    public LeagueRound Invert()
    {
        return new LeagueRound(Matches.Select(m => m.Invert()).ToList());
    }

    public List<DayMatchSchedule> Split()
    {
        // A round of five matches becomes days of two and three. Any other count becomes two days
        // of two, taken from the first four matches.
        if (Matches.Count == 5)
            return Split(new[] { 2, 3 });

        return Split(new[] { 2, 2 });
    }

    /// <summary> リーグ戦の各ラウンドの対戦カードを何組ずつに分割するか指定する </summary>
    private List<DayMatchSchedule> Split(int[] counts)
    {
        var num = 0;
        var list = new List<DayMatchSchedule>();

        foreach (var count in counts)
        {
            var schedule = new DayMatchSchedule();
            // Each day takes the next slice, and num marks where that slice starts. For counts
            // {2,3}, day one gets indexes 0-1 and day two gets indexes 2-4.
            for (var i = num; i < num + count; i++)
                schedule.Matches.Add(Matches[i]);

            num += count;
            list.Add(schedule);
        }

        return list;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (var schedule in Matches)
        {
            sb.AppendLine(schedule.ToString());
        }
        sb.AppendLine("====================");
        return sb.ToString();
    }
}
