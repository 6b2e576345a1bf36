/*
 * Records the result of one game in a match: sides, scores, bans, picks and per-champion stats.
 * GetChampionRanks rebuilds champion rankings for the current patch from every stored GameStat.
 * SendEvent publishes result, win, champion-use and category-use events for the side with team ID
 * 0 and updates that side's season stats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeroFormatter;

[Serializable]
public class GameStat : Savable
{
    public int ScheduleID;
    public int Season;
    public int Day;
    public int Set;
    public int BlueTeamID;
    public int RedTeamID;
    public int BlueScore;
    public int RedScore;
    public TeamType WinTeam;
    public List<string> BlueBan;
    public List<string> BluePick;
    public List<string> RedBan;
    public List<string> RedPick;
    public List<AthleteMatchStat> ChampStat;
    public bool IsOvertime;
    public bool IsSuddenDeath;

    public MatchSchedule Schedule => Store.Global.Get<MatchSchedule>(ScheduleID);
    public TeamInfo BlueTeam => Store.Global.Get<TeamInfo>(BlueTeamID);
    public TeamInfo RedTeam => Store.Global.Get<TeamInfo>(RedTeamID);

    /// <summary>
    /// Each current-patch champion gets one stat that is fed every stored game. The result is
    /// sorted by win rate descending, with ties broken by more picks.
    /// </summary>
    public static List<ChampionRankStat> GetChampionRanks(GameConfig config, Athlete athlete = null)
    {
        List<ChampionRankStat> champData = config.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch)
                                        .Select(c => new ChampionRankStat(athlete, c.Name)).ToList();

        TodayData tdata = Store.Global.Get<TodayData>(0);
        foreach (GameStat stat in Store.Global.GetAll<GameStat>())
        {
            foreach (ChampionRankStat data in champData)
            {
                data.Add(stat);
            }
        }

        champData.Sort((a, b) =>
        {
            if (a.WinRate == b.WinRate) return b.PickCount.CompareTo(a.PickCount);
            return b.WinRate.CompareTo(a.WinRate);
        });

        return champData;
    }

    /// <summary>
    /// Falls back to default(MatchStat) when the champion has no entry.
    /// </summary>
    private MatchStat PickStat(string champion) => ChampStat.Find(s => s.Stat.Champion == champion)?.Stat ?? default(MatchStat);

    public void SendEvent(GameConfig config, List<Champion> blueChamp, List<Champion> redChamp)
    {
        // Events are only sent for games involving team ID 0.
        if (BlueTeam.ID != 0 && RedTeam.ID != 0) return;
        // Each side's value is the mean of GetStatSum over its champions, halved.
        double blueAverageStat = blueChamp.Average(c => c.Athlete.GetStatSum(c.InfoIndex)) / 2.0;
        double redAverageStat = redChamp.Average(c => c.Athlete.GetStatSum(c.InfoIndex)) / 2.0;
        EventHandler.Publish(new GameResultEvent()
        {
            MyKill = (BlueTeam.ID == 0 ? BlueScore : RedScore),
            EnemyKill = (BlueTeam.ID == 0 ? RedScore : BlueScore),
            MyAverStat = (BlueTeam.ID == 0 ? blueAverageStat : redAverageStat),
            EnemyAverStat = (BlueTeam.ID == 0 ? redAverageStat : blueAverageStat),
        });

        List<ChampionCategory> categories = new List<ChampionCategory>();
        if (BlueTeam.ID == 0)
        {
            // ApplyGame receives the team's own score first, then the enemy score and the team's
            // picks.
            Store.Global.Get<TodayData>().NowSeasonStat.ApplyGame(BlueScore, RedScore, BluePick);
            // A win needs both WinTeam Blue and a strictly higher blue score.
            bool win = (WinTeam == TeamType.Blue && BlueScore > RedScore);
            if (win)
            {
                EventHandler.Publish(new GameWinEvent()
                {
                    MyKill = BlueScore,
                    EnemyKill = RedScore,
                    IsOvertime = IsOvertime,
                    IsSuddenDeath = IsSuddenDeath,
                });
            }

            foreach (string name in BluePick)
            {
                MatchStat stat = PickStat(name);
                EventHandler.Publish(new ChampUseEvent()
                {
                    IsWin = win,
                    Name = name,
                    Kill = stat.Kill,
                    Death = stat.Death,
                    Assist = stat.Assist,
                });

                // One category is added per pick, and duplicates are kept, so a category used
                // twice is published twice.
                categories.Add(config.GetEntity<ChampionInfo>(name).Category);
            }

            foreach (ChampionCategory category in categories)
            {
                EventHandler.Publish(new CategoryUseEvent()
                {
                    IsWin = win,
                    Category = category,
                });
            }
        }

        // Mirrors the blue branch with the sides swapped, reusing the same categories list.
        if (RedTeam.ID == 0)
        {
            Store.Global.Get<TodayData>().NowSeasonStat.ApplyGame(RedScore, BlueScore, RedPick);
            bool win = (WinTeam == TeamType.Red && RedScore > BlueScore);
            if (win)
            {
                EventHandler.Publish(new GameWinEvent()
                {
                    MyKill = RedScore,
                    EnemyKill = BlueScore,
                    IsOvertime = IsOvertime,
                    IsSuddenDeath = IsSuddenDeath,
                });
            }

            foreach (string name in RedPick)
            {
                MatchStat stat = PickStat(name);
                EventHandler.Publish(new ChampUseEvent()
                {
                    Name = name,
                    IsWin = win,
                    Kill = stat.Kill,
                    Death = stat.Death,
                    Assist = stat.Assist,
                });

                categories.Add(config.GetEntity<ChampionInfo>(name).Category);
            }

            foreach (ChampionCategory category in categories)
            {
                EventHandler.Publish(new CategoryUseEvent()
                {
                    IsWin = win,
                    Category = category,
                });
            }
        }
    }
}
