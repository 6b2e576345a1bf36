/*
 * These tests rebuild the player's match flow without the match screens. NewSet prepares one set's
 * Game and MonteBanPick search, and RunBanpick bans and picks with BanpickJob for the computer
 * side and the first free champion for the player. The tests then play, score and close whole
 * series, reach the award day and pay its prizes, feed saved games to the ending statistics, and
 * drive the strategy panel before a save. Each test first calls World.NewGame, so Store.Global,
 * its Config and TodayData hold a fresh world. FirstLeagueMatch then finds the earliest scheduled
 * match that includes the player's team (ID 0).
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Banpick;
using UnityEngine;
using Xunit;

[Collection("Store.Global")]
public class MatchJobTests
{
    // BanPickView's pick order for 2, 3 and 4 a side; bans alternate blue, red.
    static readonly TeamType[][] Turns =
    {
        new[] { TeamType.Blue, TeamType.Red, TeamType.Blue, TeamType.Red },
        new[] { TeamType.Blue, TeamType.Red, TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red },
        new[] { TeamType.Blue, TeamType.Red, TeamType.Red, TeamType.Blue, TeamType.Red, TeamType.Blue, TeamType.Blue, TeamType.Red },
    };

    /// <summary>
    /// A set as MatchHandler.InitDefaultInfo prepares it: sides swap every set, a Game and the AI's
    /// search (keyed by the opponent) with both first-team line-ups.
    /// </summary>
    static (Game, MonteBanPick) NewSet(MatchSchedule match, int set, int seed)
    {
        var today = Store.Global.Get<TodayData>();
        var config = Store.Global.Config;
        // Even sets swap the sides: in set 1 the schedule's blue team plays blue, in set 2 it
        // plays red, and in set 3 it plays blue again.
        var blue = set % 2 == 0 ? match.RedTeam : match.BlueTeam;
        var red = set % 2 == 0 ? match.BlueTeam : match.RedTeam;
        var game = new Game(match.PlayerCount, set, config.Game, blue, red, new RandomWrapper(seed));
        // The network belongs to whichever side is not the player's: the red team's network when
        // blue has ID 0, otherwise blue's. The search depth is the competition's BanpickDepth, or
        // 1000 when the match has no competition.
        var search = new MonteBanPick(Store.Global.GetNetwork(blue.ID == 0 ? red.ID : blue.ID), config.Game, today.Patch, new RandomWrapper(seed), match.PlayerCount, match.Competition?.Info.BanpickDepth ?? 1000);
        search.SetStrategy(blue.Strategy, red.Strategy);
        // The i-th first-team athlete of each side is added in order, so each team needs at least
        // PlayerCount first-team athletes or Line's index throws.
        for (int i = 0; i < match.PlayerCount; i++)
        {
            search.Add(Line(blue)[i], TeamType.Blue);
            search.Add(Line(red)[i], TeamType.Red);
        }
        return (game, search);
    }

    /// <summary>
    /// Line filters to first-team athletes afresh on each call and keeps the order of
    /// team.Athletes. Athlete positions elsewhere in these tests rely on that order.
    /// </summary>
    static List<Athlete> Line(TeamInfo team) => team.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();

    /// <summary>
    /// Bans then picks in BanPickView's order: the AI's turns through BanpickJob (what
    /// MatchHandler.AutoBan/AutoPick queue), the player's the first free champion; each applied as
    /// MatchHandler.BanChampion/SelectChampion apply it.
    /// </summary>
    static void RunBanpick(Game game, MonteBanPick search)
    {
        var config = Store.Global.Config.Game;
        var pool = config.GetChampionsByPatch(Store.Global.Get<TodayData>().Patch).Select(c => c.Name).ToList();
        string Choose(TeamType team, bool isPick)
        {
            // The side with team ID 0 is the player's. For it, Choose takes the first pool name
            // that neither side has banned and no one has picked, read from the game's own lists.
            if ((team == TeamType.Blue ? game.BlueTeam : game.RedTeam).ID == 0)
                return pool.First(n => !game.BlueBan.Concat(game.RedBan).Contains(n) && game.FindChampions(c => c.ID == n).Count == 0);
            // The computer side's choice runs through BanpickJob synchronously, and the job's
            // Result task carries back the champion name.
            var job = new BanpickJob { Banpick = search, Team = team, IsPick = isPick, Result = new Task<string>() };
            job.Run();
            return job.Result.Result;
        }
        // A game with 4 a side has four bans and any smaller game has two. Odd stages ban for blue
        // and even stages for red.
        int bans = game.PlayerCount == 4 ? 4 : 2;
        for (int stage = 1; stage <= bans; stage++)
        {
            var team = stage % 2 == 1 ? TeamType.Blue : TeamType.Red;
            var name = Choose(team, false);
            // Every ban goes to both the search and the game. The computer side reads the search
            // and the player side reads the game, so both records must agree.
            search.Ban(config.GetEntity<ChampionInfo>(name));
            (team == TeamType.Blue ? game.BlueBan : game.RedBan).Add(name);
        }
        int blueCount = 0, redCount = 0;
        foreach (var team in Turns[game.PlayerCount - 2])
        {
            var name = Choose(team, true);
            // Each side's athletes are assigned in line order as that side's pick turns come up.
            var athlete = team == TeamType.Blue ? Line(game.BlueTeam)[blueCount++] : Line(game.RedTeam)[redCount++];
            game.AddChampion(name, team, athlete);
            // The pick is mirrored into the search, so later BanpickJob runs and GetBest see the
            // champions already taken.
            search.Pick(config.GetEntity<ChampionInfo>(name), team, athlete);
        }
    }

    /// <summary>
    /// Only scheduled matches with a competition and a player side (ID 0) qualify. First throws if
    /// there are none.
    /// </summary>
    static MatchSchedule FirstLeagueMatch() => Store.Global.Query<MatchSchedule>(m => m.Competition != null && (m.BlueTeam.ID == 0 || m.RedTeam.ID == 0))
        .OrderBy(m => m.Date.Day).First();

    [Fact]
    public void BanpickAgainstTheAiFillsBothSidesLegally()
    {
        World.NewGame();
        // Set 1 keeps the schedule's sides, and seed 1 feeds both the Game and the search.
        var (game, search) = NewSet(FirstLeagueMatch(), 1, 1);
        var ai = game.BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue;

        RunBanpick(game, search);

        var bans = game.BlueBan.Concat(game.RedBan).ToList();
        var picks = game.FindChampions(c => true).Select(c => c.ID).ToList();
        // The counts assume 2 a side in the first league match: 2 bans and 4 picks.
        Assert.Equal(2, bans.Count);
        Assert.Equal(4, picks.Count);
        // Six distinct names out of six means no champion was both banned and picked, and none was
        // picked twice.
        Assert.Equal(6, bans.Concat(picks).Distinct().Count());
        Assert.All(new[] { TeamType.Blue, TeamType.Red }, t => Assert.Equal(2, game.FindChampions(c => c.Team == t).Count));
        // InitMatch gives each AI athlete one of its side's picks.
        var best = search.GetBest(ai);
        // GetBest for the computer side must list exactly that side's picks, paired with its first
        // two first-team athletes in line order.
        Assert.Equal(game.FindChampions(c => c.Team == ai).Select(c => c.ID).OrderBy(n => n), best.Select(b => b.Champ.Name).OrderBy(n => n));
        Assert.Equal(Line(ai == TeamType.Blue ? game.BlueTeam : game.RedTeam).Take(2).Select(a => a.ID), best.Select(b => b.Athlete.ID));
    }

    /// <summary>
    /// Sets are watched (GameRunner.RunGame's job), scored from the kill events as MatchHandler.OnKill
    /// scores them, ended as EndMatch ends them and closed as CloseMatch closes them, until one side
    /// has NeedWin sets.
    /// </summary>
    [Fact]
    public void PlayerSeriesGoesToTheScheduleStandingsAndChampionStats()
    {
        World.NewGame();
        var match = FirstLeagueMatch();
        var league = (League)match.Competition;
        var sets = new int[2];
        var kills = new int[2];
        var picks = new List<string>();
        // Sets are played until either side reaches NeedWin. The set number also serves as that
        // set's seed.
        for (int set = 1; sets.Max() < match.NeedWin; set++)
        {
            var (game, search) = NewSet(match, set, set);
            RunBanpick(game, search);
            var frames = new ConcurrentQueue<GameFrameData>();
            // With PutFrame true the job queues every frame. The kill events in those frames
            // decide the set: blue wins only with more kills, so a tie goes to red.
            new PlayerGameJob { Frames = frames, Game = game, PutFrame = true }.Run();
            var killEvents = frames.SelectMany(f => f.EntityEvents).OfType<KillEvent>().ToList();
            int blue = killEvents.Count(k => k.Team == TeamType.Blue), red = killEvents.Count - blue;
            var win = blue > red ? TeamType.Blue : TeamType.Red;
            // The set's sides are mapped back to the schedule's teams, with index 0 for the
            // schedule's blue team. In set 2 that team plays red, so a red win there adds to
            // sets[0].
            bool team1Blue = game.BlueTeam == match.BlueTeam;
            sets[(win == TeamType.Blue) == team1Blue ? 0 : 1]++;
            kills[team1Blue ? 0 : 1] += blue;
            kills[team1Blue ? 1 : 0] += red;
            // Each set updates the champion patch data, every champion's league player result and
            // a GameStat, in that order, before the next set starts.
            Store.Global.Get<ChampionPatch>().ApplyMatchResult(game, false);
            foreach (var c in game.FindChampions(c => true))
                league.ApplyPlayerResult(game, c.Stat.Stat, Store.Global.Get<Athlete>(c.Athlete.ID));
            game.SaveStat(match, win, blue, red, game.FindChampions(c => true).Select(c => new AthleteMatchStat { Stat = c.Stat.Stat, AthleteID = c.Athlete.ID }).ToList());
            picks.AddRange(game.FindChampions(c => true).Select(c => c.ID));
        }
        // Only after the last set are the series totals given to the schedule, which then sets
        // Winner and Loser and updates the league records checked below.
        match.ApplyMatchResult(sets[0], sets[1], kills[0], kills[1]);

        Assert.Same(sets[0] == match.NeedWin ? match.BlueTeam : match.RedTeam, match.Winner);
        Assert.Equal((1, match.NeedWin), (league.GetMatchResult(match.Winner).Win, league.GetMatchResult(match.Winner).WinSet));
        Assert.Equal(1, league.GetMatchResult(match.Loser).Lose);
        var stats = Store.Global.Query<GameStat>(g => g.Schedule == match);
        Assert.Equal(sets.Sum(), stats.Count);
        // The champion details (ChampDetailInfoUI) read the league's champion stat.
        var champStat = Store.Global.QuerySingle<CompetitionChampionStat>(s => s.Competition == league);
        // Each champion's PickCount must equal how often that champion appears in picks across all
        // sets.
        Assert.All(picks.Distinct(), n => Assert.Equal(picks.Count(p => p == n), champStat.GetStat(n).PickCount));
        // Every champion stat entry counts each set as a game, so its GameCount equals the number
        // of sets played.
        Assert.All(champStat.Stat, s => Assert.Equal(stats.Count, s.GameCount));
        // The player's first first-team athlete plays in every set, so that athlete's league set
        // count matches the number of GameStat records.
        var athlete = Line(Store.Global.Get<TeamInfo>(0))[0];
        Assert.Equal(stats.Count, league.GetPlayerResult(athlete).Set);
    }

    /// <summary>
    /// The award day (the league's type-3 day, reached with ToNext) makes the SeasonResult that
    /// AwardsScenario shows; the next day pays its prizes. Here the player's team wins every series
    /// and its first athlete makes the most kills and assists.
    /// </summary>
    [Fact]
    public void AwardDayNamesTheWinnersAndMovesAndTheNextDayPaysThePrizes()
    {
        var today = World.NewGame();
        var me = Store.Global.Get<TeamInfo>(0);
        var league = (League)me.Participating;
        foreach (var m in Store.Global.Query<MatchSchedule>(m => m.Competition == league))
        {
            // The player's team wins every match it plays. Other matches go to whichever team
            // comes first in league.Teams.
            bool blueWins = m.BlueTeam == me || m.RedTeam != me && league.Teams.IndexOf(m.BlueTeam) < league.Teams.IndexOf(m.RedTeam);
            // The player's opponents take 0 sets and other losers take 1, so every result is 2–0
            // or 2–1 for the winner.
            int loser = m.BlueTeam == me || m.RedTeam == me ? 0 : 1;
            m.ApplyMatchResult(blueWins ? 2 : loser, blueWins ? loser : 2, 0, 0);
        }
        var star = Line(me)[0];
        // The star gets 50 kills and 50 assists and another team's first athlete gets 1 of each,
        // so the star leads both lists.
        league.ApplyPlayerResult(null, new MatchStat { Kill = 50, Assist = 50 }, star);
        league.ApplyPlayerResult(null, new MatchStat { Kill = 1, Assist = 1 }, league.Teams.First(t => t != me).Athletes[0]);
        // Days 1 to 48 are searched for the first day whose low three bits equal 3, and the clock
        // is set one day earlier so that the next ToNext lands on that day. First throws if no
        // such day exists.
        today.Time.Day = Enumerable.Range(1, 48).First(d => (today.Days[d] & 7) == 3) - 1;

        today.ToNext();

        var result = today.LastResult;
        var conf = Store.Global.Config.GetCompetitionConfigByLevel(league.Info.Level);
        var leagues = Store.Global.GetAll<LeagueInfo>();
        Assert.Same(league, result.Competition);
        Assert.Same(me, result.Winner);
        Assert.Same(league.Teams.First(t => league.GetRank(t) == 2), result.Second);
        Assert.Equal(league.GetPromoted(), result.Promote);
        // Demote stays null only when this league is the first LeagueInfo in the stored list.
        Assert.Equal(leagues.IndexOf((LeagueInfo)league.Info) == 0, result.Demote == null);
        // NextName is the name of the league listed right after this one.
        Assert.Equal(leagues[leagues.IndexOf((LeagueInfo)league.Info) + 1].Name, result.NextName);
        Assert.Same(star, result.MostKill);
        Assert.Same(star, result.MostAssist);
        Assert.NotNull(Store.Global.Config.Items[result.WinnerItemType][result.WinnerItemID].Key);

        // The prizes are paid on the day after the award day, so the gold is read between the two
        // ToNext calls.
        int gold = today.Gold;
        today.ToNext();

        // The added gold is exactly the win, kill and assist prizes from the competition config
        // for this league's level.
        Assert.Equal(gold + conf.WinGold + conf.KillGold + conf.AssistGold, today.Gold);
        Assert.Contains(result.WinnerItemID, today.Items[result.WinnerItemType]);
    }

    /// <summary>
    /// This creates count child objects of parent, named after the type plus an index, and returns
    /// the component added to each.
    /// </summary>
    static List<T> Children<T>(GameObject parent, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => { var g = new GameObject(typeof(T).Name + i); g.transform.SetParent(parent.transform); return g.AddComponent<T>(); }).ToList();

    /// <summary>
    /// Each of the player's saved games (Game.SaveStat, through GameStat.SendEvent) reaches
    /// EndingStatistics, which keeps what the history shows: the longest runs of won and lost games,
    /// the most kills in one game, and each picked champion's kills, deaths and assists.
    /// </summary>
    [Fact]
    public void SavedGamesGiveTheHistoryItsStreaksMostKillsAndChampionRates()
    {
        World.NewGame();
        var match = FirstLeagueMatch();
        var (game, search) = NewSet(match, 1, 1);
        RunBanpick(game, search);
        // The first champion on the player's side (team ID 0) is the one given the varied scores.
        // Every other champion gets 1 kill, 1 death and 2 assists.
        var mine = game.FindChampions(c => (c.Team == TeamType.Blue ? game.BlueTeam : game.RedTeam).ID == 0)[0];
        bool blueIsMine = game.BlueTeam.ID == 0;
        // The six games give the player win, win, loss, loss, loss, win. That makes 3 wins and 3
        // losses, a longest win streak of 2, a longest losing streak of 3 and a best of 9 kills.
        foreach (var (my, enemy) in new[] { (5, 2), (9, 1), (3, 4), (2, 6), (1, 3), (7, 0) })
        {
            var stats = game.FindChampions(c => true).Select(c => new AthleteMatchStat
            {
                Stat = new MatchStat { Champion = c.ID, Kill = c == mine ? my : 1, Death = c == mine ? enemy : 1, Assist = 2 },
                AthleteID = c.Athlete.ID,
            }).ToList();
            // The pairs give the player's score and the opponent's, and they are placed by side.
            // No pair is a tie, so each game has a clear winner.
            int blue = blueIsMine ? my : enemy, red = blueIsMine ? enemy : my;
            game.SaveStat(match, blue > red ? TeamType.Blue : TeamType.Red, blue, red, stats);
        }

        var saved = Store.Global.Get<EventData>(0);
        Assert.Equal((3, 3), (saved.GetInt("Ending/Win"), saved.GetInt("Ending/Lose")));
        Assert.Equal((2, 3), (saved.GetInt("Ending/MaxWinStreak"), saved.GetInt("Ending/MaxLoseStreak")));
        Assert.Equal(9, saved.GetInt("Ending/MaxKill"));
        // Adding up the pairs gives 5+9+3+2+1+7 = 27 kills and 2+1+4+6+3+0 = 16 deaths, and 2
        // assists in each of 6 games gives 12.
        Assert.Equal((27, 16, 12), (saved.GetInt($"Ending/Champ/{mine.ID}/Kill"), saved.GetInt($"Ending/Champ/{mine.ID}/Death"), saved.GetInt($"Ending/Champ/{mine.ID}/Assist")));
    }

    /// <summary>
    /// The strategy panel (MatchHandler.OpenStrategy) sets the player's team strategy within the
    /// facility's cap, and the next save keeps it.
    /// </summary>
    [Fact]
    public void StrategyPanelKeepsTheCapAndTheSaveKeepsTheStrategy()
    {
        var today = World.NewGame();
        // A cap of 2 strategies with combo and distance unlocked lets the panel refuse a third
        // choice.
        today.Facility.MaxStrategy = 2;
        today.Facility.CanUseComboStrategy = today.Facility.CanUseDistanceStrategy = true;
        // The panel needs a focus stack, an event system and every referenced hover, lock, label
        // and text before Init. Each is built bare here.
        new GameObject("FocusStack").AddComponent<Syvovan.UI.FocusStack>();
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var go = new GameObject("StrategyPanel");
        go.AddComponent<CanvasGroup>();
        go.AddComponent<Syvovan.UI.UIElement>();
        var panel = go.AddComponent<StrategyPanel>();
        panel.Timings = Children<UIHover>(go, 3);
        panel.Combos = Children<UIHover>(go, 3);
        panel.Distances = Children<UIHover>(go, 3);
        panel.ComboContainer = panel.ComboLock = panel.DistanceContainer = panel.DistanceLock = new GameObject();
        panel.ApplyLabels = Children<I18nLabel>(go, 3);
        panel.ApplyLocks = Children<Transform>(go, 3).Select(t => t.gameObject).ToList();
        panel.State = go.AddComponent<UnityEngine.UI.Text>();
        var me = Store.Global.Get<TeamInfo>(0);

        panel.Init(me);
        panel.ResetStrategy();
        panel.SetTiming((int)StrategyUltTiming.Late);
        panel.SetCombo((int)StrategyUltCombo.Same);
        panel.SetDistance(1);
        // Timing and combo fill both slots, so SetDistance(1) has no effect and the distance stays
        // None. Choosing Early afterwards replaces Late without taking a new slot, and the state
        // text stays (2/2).
        panel.SetTiming((int)StrategyUltTiming.Early);

        var set = new Strategy { Timing = StrategyUltTiming.Early, Combo = StrategyUltCombo.Same, Distance = StrategyAllyDistance.None };
        Assert.Equal(set, me.Strategy);
        Assert.Equal("(2/2)", panel.State.text);
        Assert.True(panel.Timings[1].Focused);
        Store.Global.SaveFile();
        // The save is reopened by the file name stored under "RecentPlaying", using the same
        // config.
        var loaded = new Store(Store.Global.Config, PlayerPrefs.GetString("RecentPlaying"));
        Assert.Equal(set, loaded.Get<TeamInfo>(0).Strategy);
    }
}
