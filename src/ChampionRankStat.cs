/*
 * Accumulates one champion's pick, ban, win and combat totals across GameStat records and derives
 * rates and averages from them. When Athlete is set, only games where that athlete played the
 * champion count as picks.
 */
using System;
using System.Linq;
using ZeroFormatter;

[Serializable]
public class ChampionRankStat
{
    /// <summary>
    /// Null means picks by any athlete count.
    /// </summary>
    private Athlete Athlete;
    public string Name;
    public int GameCount;
    public int PickCount;
    public int BanCount;
    public int WinCount;

    public int Kill;
    public int Death;
    public int Assist;
    public int Deal;
    public int Heal;
    public int Tank;

    public ChampionRankStat(Athlete athlete, string name)
    {
        Athlete = athlete;
        Name = name;
        GameCount = 0;
        PickCount = 0;
        BanCount = 0;
        WinCount = 0;

        Kill = 0;
        Death = 0;
        Assist = 0;
        Deal = 0;
        Heal = 0;
        Tank = 0;
    }

    /// <summary>
    /// Any pick that is not a strict win, including a tie, counts as a loss.
    /// </summary>
    public int LoseCount { get { return PickCount - WinCount; } }
    public float WinRate { get { return PickCount == 0 ? 0f : ((float)WinCount / (float)PickCount); } }
    public float PickRate { get { return GameCount == 0 ? 0f : ((float)PickCount / (float)GameCount); } }
    public float BanRate { get { return GameCount == 0 ? 0f : ((float)BanCount / (float)GameCount); } }
    public float BanpickRate { get { return GameCount == 0 ? 0f : ((float)(BanCount + PickCount) / (float)GameCount); } }

    /// <summary>
    /// KDA is (K+A)/D. With no deaths, it is (K+A)·1.2, so 3 kills and 4 assists give 8.4.
    /// </summary>
    public float Rate { get { float Pos = (float)Kill + Assist; return Death == 0 ? Pos * 1.2f : (Pos / Death); } }

    /// <summary>
    /// Totals are divided by 10 and then by picks, so 5000 deal over 5 picks gives 100.
    /// </summary>
    public float AverDeal { get { return PickCount == 0 ? 0f : ((float)Deal / 10f / PickCount); } }
    public float AverTank { get { return PickCount == 0 ? 0f : ((float)Tank / 10f / PickCount); } }
    public float AverHeal { get { return PickCount == 0 ? 0f : ((float)Heal / 10f / PickCount); } }

    public void Add(GameStat stat)
    {
        // GameCount and BanCount grow for every game passed in, even when the athlete filter later
        // rejects the pick.
        GameCount++;
        if (stat.BlueBan.Contains(Name) || stat.RedBan.Contains(Name)) BanCount++;
        if (!stat.BluePick.Contains(Name) && !stat.RedPick.Contains(Name)) return;

        AthleteMatchStat astat = stat.ChampStat.Find(s => s.Stat.Champion == Name);
        // A pick by a different athlete returns here without changing any pick totals.
        if (Athlete != null && astat.Athlete != Athlete) return;

        PickCount++;
        // A win needs the picking side's score to be strictly higher.
        if ((stat.BluePick.Contains(Name) && stat.BlueScore > stat.RedScore) ||
            (stat.RedPick.Contains(Name) && stat.RedScore > stat.BlueScore))
            WinCount++;

        Kill += astat.Stat.Kill;
        Death += astat.Stat.Death;
        Assist += astat.Stat.Assist;
        Tank += astat.Stat.Tanking;
        Deal += astat.Stat.Dealing;
        Heal += astat.Stat.Healing;
    }
}
