/*
 * These tests cover the background jobs that play a scheduled series, choose one ban or pick, and
 * play a practice game. ComputerSeries starts a new world and wraps that world's earliest league
 * match between two computer teams in a GameJob. The tests then call Play, apply what it returns,
 * and check the schedule, the league standings and the stored stats. Every test replaces
 * Store.Global through World.NewGame before it queries the store, so the class sits in the
 * collection that runs one test at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xunit;

[Collection("Store.Global")]
public class JobTests
{
    /// <summary>
    /// The first league match between two computer teams of a new game, and its job as
    /// GameRunner.RunSchedule makes it.
    /// </summary>
    static GameJob ComputerSeries(int seed)
    {
        World.NewGame();
        // Team ID 0 is the player's team in these tests, so requiring both IDs to be non-zero
        // leaves only matches between computer teams. Ordering by Date.Day and taking First picks
        // the earliest of them, and First throws if the league has no such match.
        var schedule = Store.Global.Query<MatchSchedule>(m => m.Competition is League && m.BlueTeam.ID != 0 && m.RedTeam.ID != 0).OrderBy(m => m.Date.Day).First();
        // Each side's network is looked up by its team ID. The seed is the only input the tests
        // vary: 3 here and 5 in the simulated test.
        return new GameJob
        {
            Config = Store.Global.Config.Game, Schedule = schedule, Task = new Task<MatchSchedule>(), SeedRandom = new RandomWrapper(seed), Patch = Store.Global.Get<TodayData>().Patch,
            BlueNetwork = Store.Global.GetNetwork(schedule.BlueTeam.ID), RedNetwork = Store.Global.GetNetwork(schedule.RedTeam.ID),
        };
    }

    [Fact]
    public void ComputerSeriesGivesTheScheduleAWinnerTheStandingsShow()
    {
        var job = ComputerSeries(3);
        var schedule = job.Schedule;
        var league = (League)schedule.Competition;
        var progress = new ConcurrentQueue<ScheduleProgressResult>();

        // Play takes false, GamePlayType.Random and a progress queue. It returns an object whose
        // Apply writes the outcome into the schedule and the league, and every assertion below
        // reads state that exists only after Apply.
        job.Play(false, GamePlayType.Random, progress).Apply();

        Assert.True(schedule.IsPlaying);
        // A series stops as soon as one side reaches NeedWin, so the higher score equals NeedWin.
        // With NeedWin 2, the finals 2–0 and 1–2 both satisfy this.
        Assert.Equal(schedule.NeedWin, Math.Max(schedule.BlueScore, schedule.RedScore));
        Assert.Same(schedule, job.Task.Result);
        // The queue gets one progress entry per set played, so a 2–1 series leaves 3 entries, and
        // the last entry carries the final blue score.
        Assert.Equal(schedule.BlueScore + schedule.RedScore, progress.Count);
        Assert.Equal(schedule.BlueScore, progress.Last().BlueScore);
        var won = league.GetMatchResult(schedule.Winner);
        // The winner's record gains one match win and NeedWin set wins, and the loser's gains one
        // loss. No other league result exists yet in a new game, so the winner ranks first.
        Assert.Equal((1, schedule.NeedWin), (won.Win, won.WinSet));
        Assert.Equal(1, league.GetMatchResult(schedule.Loser).Lose);
        Assert.Equal(1, league.GetRank(schedule.Winner));
        // Random sets are games with random picks: the league's players have their kills and sets.
        var players = league.PlayerResults.Where(r => r.Set > 0).ToList();
        // Each side fields PlayerCount athletes, so 2*PlayerCount player results have sets, and
        // each one counts every set of the series.
        Assert.Equal(2 * schedule.PlayerCount, players.Count);
        Assert.All(players, r => Assert.Equal(schedule.BlueScore + schedule.RedScore, r.Set));
        Assert.True(players.Sum(r => r.Kill) > 0 && players.Sum(r => r.Assist) > 0);

        // A schedule that already has its result gives nothing to apply; the task is resolved.
        var again = new GameJob { Schedule = schedule, Task = new Task<MatchSchedule>(), SeedRandom = new RandomWrapper(4) };
        Assert.Null(again.Play(false, GamePlayType.Random, null));
        Assert.False(again.Task.keepWaiting);
    }

    [Fact]
    public void SimulatedComputerSeriesIsRecorded()
    {
        var job = ComputerSeries(5);
        var schedule = job.Schedule;
        var league = (League)schedule.Competition;

        // Here Play gets true, GamePlayType.Simulation and no progress queue. The played sets are
        // checked through the GameStat records that Apply leaves in the store.
        job.Play(true, GamePlayType.Simulation, null).Apply();

        var stats = Store.Global.Query<GameStat>(s => s.Schedule == schedule);
        Assert.Equal(schedule.BlueScore + schedule.RedScore, stats.Count);
        Assert.Equal(schedule.NeedWin, Math.Max(schedule.BlueScore, schedule.RedScore));
        Assert.All(stats, s => Assert.Equal(2 * schedule.PlayerCount, s.BluePick.Count + s.RedPick.Count));
        // Sides swap every set, so the schedule's blue team is blue on odd sets and red on even
        // ones. For example, stat scores (10,4), (6,9) and (7,2) in sets 1 to 3 give BlueKill
        // 10+9+7 = 26.
        Assert.Equal(schedule.BlueKill, stats.Sum(s => s.Set % 2 == 1 ? s.BlueScore : s.RedScore));
        Assert.Equal(1, league.GetMatchResult(schedule.Winner).Win);
        // The blue team's first athlete plays every set, so that athlete's league set count equals
        // the number of GameStat records.
        Assert.Equal(stats.Count, league.GetPlayerResult(schedule.BlueTeam.Athletes[0]).Set);
        Assert.Same(schedule, job.Task.Result);
    }

    [Fact]
    public void BanpickJobNamesAChampionStillFree()
    {
        var today = World.NewGame();
        var config = Store.Global.Config;
        var champs = config.Game.GetChampionsByPatch(today.Patch);
        // Twenty seeds are tried on the red side: even seeds ask for a pick and odd seeds ask for
        // a ban.
        for (int seed = 0; seed < 20; seed++)
        {
            var banpick = new Banpick.RandomBanPick(config.Game, today.Patch, new RandomWrapper(seed));
            // Two bans and one blue pick take champs 0 to 2 out of play, so a valid answer can
            // only come from index 3 onward.
            banpick.Ban(champs[0]);
            banpick.Ban(champs[1]);
            banpick.Pick(champs[2], TeamType.Blue, null);
            var job = new BanpickJob { Banpick = banpick, Team = TeamType.Red, IsPick = seed % 2 == 0, Result = new Task<string>() };

            job.Run();

            // The job's Result task holds the chosen champion's name, and the assertion checks it
            // against the names still free.
            Assert.Contains(job.Result.Result, champs.Skip(3).Select(c => c.Name));
        }
    }
    [Fact]
    public void PracticeGameQueuedBeforeTheLineUpChangesPlaysWithTheTeamAsItIsNow()
    {
        var today = World.NewGame();
        var team = Store.Global.Get<TeamInfo>();
        var enemy = team.Participating.Teams.First(t => t.ID != 0);
        // The player's team plays blue against the first computer team in its competition, with
        // one set and seed 1.
        var game = new Game(today.PlayerCount, 1, Store.Global.Config.Game, team, enemy, new RandomWrapper(1), false);
        // As GameRunner queues it: the line-ups are taken now, the game is played later.
        var job = new PlayerGameJob { Game = game, Blues = team.Athletes.Take(today.PlayerCount).ToList(), Reds = enemy.Athletes.Take(today.PlayerCount).ToList(), PlayerCount = today.PlayerCount };
        // Reversing the live athlete list after the job copied Blues and Reds changes the team's
        // first PlayerCount athletes. With athletes A, B, C and two a side, Blues holds A and B
        // while the team now leads with C and B. The assertion below expects the second pair.
        team.Athletes.Reverse();

        job.RunWithBanpick(new Banpick.RandomBanPick(game.Config, today.Patch, new RandomWrapper(2)));

        Assert.True(game.IsEnd);
        // Both sides of the comparison are sorted by athlete ID, so the order in which champions
        // were picked does not matter.
        Assert.Equal(team.Athletes.Take(today.PlayerCount).Select(a => a.ID).OrderBy(i => i), game.FindChampions(c => c.Team == TeamType.Blue).Select(c => c.Athlete.ID).OrderBy(i => i));
    }

    /// <summary> A ban/pick during whose search the player releases an athlete (MemberDetail.Fire on the main thread). </summary>
    class ReleaseDuringSearch : Banpick.IBanPick
    {
        /// <summary>
        /// Every member forwards to Inner. Only GetBest adds a step before forwarding, so the
        /// ban/pick itself runs as RandomBanPick.
        /// </summary>
        public Banpick.IBanPick Inner;
        public Athlete Released;
        public void Add(Athlete athlete, TeamType team) => Inner.Add(athlete, team);
        public void Pick(ChampionInfo champ, TeamType team, Athlete athlete) => Inner.Pick(champ, team, athlete);
        public void Ban(ChampionInfo champ) => Inner.Ban(champ);
        public void ApplyRandomWeight(RangeInfo range) => Inner.ApplyRandomWeight(range);
        public ChampionInfo RecommendPick(TeamType team, bool isMine) => Inner.RecommendPick(team, isMine);
        public ChampionInfo RecommendBan(TeamType team, bool isMine) => Inner.RecommendBan(team, isMine);
        public List<Banpick.PickInfo> GetBest(TeamType team)
        {
            // GetBest can run many times during a search. The ?. skips the removal once Released
            // no longer has a team.
            Released.Team?.RemoveAthlete(Released);
            return Inner.GetBest(team);
        }
    }

    [Fact]
    public void PracticeGamePlaysWithTheAthletesItStartedWithWhenOneIsReleasedDuringItsBanpick()
    {
        var today = World.NewGame();
        var team = Store.Global.Get<TeamInfo>();
        // Here the player's team plays red, and it is that team which loses an athlete during the
        // ban/pick.
        var game = new Game(today.PlayerCount, 1, Store.Global.Config.Game, team.Participating.Teams.First(t => t.ID != 0), team, new RandomWrapper(1), false);
        var released = team.Athletes[0];

        new PlayerGameJob { Game = game, PlayerCount = today.PlayerCount }.RunWithBanpick(new ReleaseDuringSearch
            { Inner = new Banpick.RandomBanPick(game.Config, today.Patch, new RandomWrapper(2)), Released = released });

        Assert.True(game.IsEnd);
        Assert.DoesNotContain(released, team.Athletes);
        // The released athlete is matched by Name, not by reference, among the red champions. This
        // shows the game keeps the line-up it started with even though the team no longer lists
        // that athlete.
        Assert.Contains(game.FindChampions(c => c.Team == TeamType.Red), c => c.Athlete.Name == released.Name);
    }
}
