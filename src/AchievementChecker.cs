/*
 * Turns game events into Steam stat updates and achievement unlocks. Each [SubscribeEvent] handler
 * takes one event, filters on its fields, then raises a stat through SteamworksHandler.AddStatInt
 * or MaxStatInt and sets an achievement. Running totals that must span many events are kept in the
 * EventData record that Store.Global returns for id 0. Each handler adds to such a total and then
 * reads it back, so its threshold check sees the updated sum. CheckGameSet handles a whole
 * finished set in three passes over the same game list: per game, per champion, and game against
 * previous game. Athletes whose team ID is 0 are counted as the player's side.
 */
using System.Collections.Generic;
using System.Linq;
public static class AchievementChecker
{
    static EventData Saved => Store.Global.Get<EventData>(0);
    static TodayData Data => Store.Global.Get<TodayData>(0);
    
    [SubscribeEvent]
    public static void CheckLeagueWin(MatchWinEvent e)
    {
        // Only a MySet of exactly 2 goes on; any other value, larger ones included, leaves the
        // stats untouched.
        if (e.MySet != 2) return;
        
        SteamworksHandler.AddStatInt("TotalLeagueWinCount", 1);
        SteamworksHandler.SetAchievement("01_FIRST_WIN");
    }
    
    [SubscribeEvent]
    public static void CheckLeagueResult(LeagueResultEvent e)
    {
        // Only first place goes on. The level checks are separate ifs, so one rank-1 result can
        // unlock its tier and also the no-loss achievement, and a level outside 1–4 can still
        // reach the LoseGame check.
        if (e.Rank != 1) return;

        if (e.Level == 1)
        {
            SteamworksHandler.AddStatInt("AmateurLeague", 1);
            SteamworksHandler.SetAchievement("03_AMATEUR");
        }
        if (e.Level == 2)
        {
            SteamworksHandler.AddStatInt("SemiProLeague", 1);
            SteamworksHandler.SetAchievement("04_SEMI_PRO");
        }       
        if (e.Level == 3)
        {
            SteamworksHandler.AddStatInt("Pro2League", 1);
            SteamworksHandler.SetAchievement("05_PRO_2");
        }     
        if (e.Level == 4)
        {
            SteamworksHandler.AddStatInt("Pro1League", 1);
            SteamworksHandler.SetAchievement("06_PRO_1");
        }       
        if (e.LoseGame == 0)
        {
            SteamworksHandler.AddStatInt("NoLoseLeague", 1);
            SteamworksHandler.SetAchievement("12_NEVER_LOSE");
        }
    }

    [SubscribeEvent]
    public static void CheckRecruit(RecruitEvent a)
    {
        SteamworksHandler.AddStatInt("TotalRecruitCount", 1);
        SteamworksHandler.SetAchievement("02_FIRST_RECRUIT");
    }
    
    [SubscribeEvent]
    public static void CheckWorldsChampion(WorldsWinEvent a)
    {
        SteamworksHandler.AddStatInt("WorldsChampion", 1);
        SteamworksHandler.SetAchievement("07_WORLD");
    }
    
    [SubscribeEvent]
    public static void CheckGoWorlds(GoWorldsEvent a)
    {
        SteamworksHandler.AddStatInt("WorldsGo", 1);
        SteamworksHandler.SetAchievement("13_WORLD_START");
    }

    [SubscribeEvent]
    public static void CheckLegendItem(GetItemEvent e)
    {
        if (e.Level != 4) return;
        
        SteamworksHandler.AddStatInt("LegendItemCount", 1);
        SteamworksHandler.SetAchievement("10_LEGEND");
    }
    
    [SubscribeEvent]
    public static void CheckGameWin(GameWinEvent e)
    {
        if (e.IsSuddenDeath)
        {
            SteamworksHandler.AddStatInt("SuddenDeathWin", 1);
            SteamworksHandler.SetAchievement("14_SUDDEN_DEATH");
        }
    }

    [SubscribeEvent]
    public static void CheckGameResult(GameResultEvent e)
    {
        // Add then GetInt makes totalKill the saved running sum including this game. For example,
        // a stored 4990 plus MyKill 12 gives 5002, which passes the 5000 check below.
        // TotalKillCounts grows only by this game's kills.
        Saved.Add("Achievement/Kill", e.MyKill);
        var totalKill = Saved.GetInt("Achievement/Kill");
        SteamworksHandler.MaxStatInt("MaxKillCounts", totalKill);
        SteamworksHandler.AddStatInt("TotalKillCounts", e.MyKill);
        
        if (totalKill >= 5000) SteamworksHandler.SetAchievement("17_KILL_5000");
        
        // This branch needs more kills than the enemy while the own average stat is at least 10
        // lower. MyAverStat 40 against 50 qualifies, 41 does not. Equal kills reach neither
        // branch.
        if (e.MyKill > e.EnemyKill && e.MyAverStat <= e.EnemyAverStat - 10)
        {
            SteamworksHandler.AddStatInt("BanpickWin", 1);
            SteamworksHandler.SetAchievement("24_WIN_BANPICK");
        }

        if (e.MyKill < e.EnemyKill && e.MyAverStat >= e.EnemyAverStat + 10)
        {
            SteamworksHandler.AddStatInt("BanpickLose", 1);
            SteamworksHandler.SetAchievement("25_LOSE_BANPICK");
        }
    }
    
    [SubscribeEvent]
    public static void CheckInterview(InterviewEvent e)
    {
        // Both counts are added to the saved totals before they are read, so the 30 thresholds
        // test cumulative sums, not this interview alone.
        Saved.Add("Achievement/LockerRoomUpCount", e.PositiveCount);
        Saved.Add("Achievement/LockerRoomDownCount", e.NegativeCount);

        var up = Saved.GetInt("Achievement/LockerRoomUpCount");
        var down = Saved.GetInt("Achievement/LockerRoomDownCount");
        
        SteamworksHandler.AddStatInt("LockerRoomUpCount", e.PositiveCount);
        SteamworksHandler.AddStatInt("LockerRoomDownCount", e.NegativeCount);
        
        if (up >= 30) SteamworksHandler.SetAchievement("20_LOCKER_ROOM_SUCCESS");
        if (down >= 30) SteamworksHandler.SetAchievement("19_LOCKER_ROOM_FAIL");
    }
    
    [SubscribeEvent]
    public static void CheckDoneUpgrade(DoneUpgradeEvent a)
    {
        SteamworksHandler.AddStatInt("DoneUpgrade", 1);
        SteamworksHandler.SetAchievement("11_UPGRADE_DONE");
    }
    
    [SubscribeEvent]
    public static void CheckContract(ContractEvent e)
    {
        // The year is reported before the threshold check, so shorter contracts still reach
        // MaxContractYear.
        SteamworksHandler.MaxStatInt("MaxContractYear", e.Year);
        if (e.Year >= 5)
        {
            SteamworksHandler.SetAchievement("16_CONTRACT_5");
        }
    }
    
    [SubscribeEvent]
    public static void CheckGhostStack(GhostStackEvent e)
    {
        SteamworksHandler.MaxStatInt("MaxGhostStack", e.Stack);
        if (e.Stack >= 15)
        {
            SteamworksHandler.SetAchievement("27_GHOST");
        }
    }
    
    [SubscribeEvent]
    public static void UseAssassin(CategoryUseEvent e)
    {
        if (e.Category != ChampionCategory.Assassin) return;
        
        // The saved count grows before the read below, so the 100th assassin use is the one that
        // unlocks.
        Saved.Add("Achievement/UseAssassinCount", 1);
        
        SteamworksHandler.AddStatInt("UseAssassinCount", 1);

        if (Saved.GetInt("Achievement/UseAssassinCount") >= 100)
        {
            SteamworksHandler.SetAchievement("26_ASSASSIN");
        }
    }

    [SubscribeEvent]
    public static void CheckGameSet(MatchGameSetEvent e)
    {
        // gameStats keeps the event's ID order, which the index-based passes below (results[k],
        // gameStats[k-1]) rely on.
        var gameStats = e.GameStatIDs.Select(id => Store.Global.Get<GameStat>(id)).ToList();
        
        foreach (var gameStat in gameStats)
        {
            // Only four-player games are checked. Worst means every own-side athlete has zero exp
            // on the champion played; best means each is at their BestExp on it.
            if (gameStat.Schedule.PlayerCount == 4)
            {
                var players = gameStat.ChampStat.Where(s => s.Athlete?.Team?.ID == 0).ToList();
                if (players.All(p => p.Athlete.GetExp(p.Stat.Champion) == 0))
                {
                    SteamworksHandler.AddStatInt("WorstScenario", 1);
                    SteamworksHandler.SetAchievement("23_WORST_SCENARIO");
                }
                
                if (players.All(p => p.Athlete.GetExp(p.Stat.Champion) == p.Athlete.BestExp))
                {
                    SteamworksHandler.AddStatInt("BestScenario", 1);
                    SteamworksHandler.SetAchievement("22_BEST_SCENARIO");
                }
            }
        }
        
        // results[i] is true when the side with team ID 0 outscored the other in game i. Ties are
        // false.
        var results = new List<bool>();
        foreach (var gameStat in gameStats)
        {
            results.Add(
                gameStat.BlueTeam?.ID == 0 && gameStat.BlueScore > gameStat.RedScore ||
                gameStat.RedTeam?.ID == 0 && gameStat.RedScore > gameStat.BlueScore
            );

            var players = gameStat.ChampStat.Where(s => s.Athlete?.Team?.ID == 0).ToList();
            foreach (var champ in Store.Global.Config.Game.GetChampions())
            {
                // A champion the own side played this game extends its saved streak by one, and
                // every other champion resets to 0. The streak therefore counts consecutive games
                // across sets. For example, 19 straight picks followed by this one gives 20 and
                // unlocks.
                if (players.Find(p => p.Stat.Champion == champ.Name) == null)
                    Saved.Update($"Achievement/Streak/{champ.Name}", 0);
                else Saved.Add($"Achievement/Streak/{champ.Name}", 1);
                
                SteamworksHandler.MaxStatInt("LoveBanpick", Saved.GetInt($"Achievement/Streak/{champ.Name}"));
                if (Saved.GetInt($"Achievement/Streak/{champ.Name}") >= 20)
                    SteamworksHandler.SetAchievement("21_LOVE_BANPICK");
            }
        }
        
        // This pass starts at 1 because each step compares game k with game k-1, so a one-game set
        // skips it.
        for (var k = 1; k < gameStats.Count; k++)
        {
            var prePlayers = gameStats[k-1].ChampStat.Where(s => s.Athlete?.Team?.ID == 0).ToList();
            var players = gameStats[k].ChampStat.Where(s => s.Athlete?.Team?.ID == 0).ToList();

            // change counts own-side athletes in game k who were not on the own side in game k-1,
            // matched by reference. Swapping two players adds 2 to the saved total.
            var change = players.Count(p => prePlayers.Find(pr => pr.Athlete == p.Athlete) == null);
            Saved.Add("Achievement/ChangeMember", change);
            var changeTotal = Saved.GetInt("Achievement/ChangeMember");
            
            SteamworksHandler.MaxStatInt("ChangeMemberCount", changeTotal);
            if (changeTotal >= 100) SteamworksHandler.SetAchievement("18_CHANGE_100");

            // With != 0, entries whose athlete or team is null count as enemies here. Teacher
            // needs every own-side champion in game k to have been played by the other side in
            // game k-1, and game k to be won.
            var preEnemies = gameStats[k-1].ChampStat.Where(s => s.Athlete?.Team?.ID != 0).ToList();
            if (players.All(n => preEnemies.Any(en => en.Stat.Champion == n.Stat.Champion)) && results[k])
            {
                SteamworksHandler.AddStatInt("TeacherCount", 1);
                SteamworksHandler.SetAchievement("15_TEACHER");
            }
        }

        // Both patterns need exactly five games. Lose, lose, win, win, win unlocks the comeback
        // win; win, win, lose, lose, lose unlocks the comeback loss.
        if (results.Count == 5)
        {
            if (!results[0] && !results[1] && results[2] && results[3] && results[4])
            {
                SteamworksHandler.AddStatInt("ReverseSweepWin", 1);
                SteamworksHandler.SetAchievement("08_REVERSE_WIN");
            }

            if (results[0] && results[1] && !results[2] && !results[3] && !results[4])
            {
                SteamworksHandler.AddStatInt("ReverseSweepLose", 1);
                SteamworksHandler.SetAchievement("09_REVERSE_LOSE");
            }
        }
    }
}
