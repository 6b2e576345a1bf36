using System;
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Store.Global")]
public class JobTests
{
    [Fact]
    public void ComputerSeriesGivesTheScheduleAWinnerTheStandingsShow()
    {
        SeasonSetup.NewStore();
        var league = SeasonSetup.NewLeague(4, "team");
        var matches = league.CreateSchedule();
        Store.Global.Add(matches);
        var schedule = matches[0];
        var progress = new ConcurrentQueue<ScheduleProgressResult>();
        var job = new GameJob { Schedule = schedule, Task = new Task<MatchSchedule>(), SeedRandom = new RandomWrapper(3), Type = GamePlayType.Random };

        job.Play(false, GamePlayType.Random, progress).Apply();

        Assert.True(schedule.IsPlaying);
        Assert.Equal(schedule.NeedWin, Math.Max(schedule.BlueScore, schedule.RedScore));
        Assert.Same(schedule, job.Task.Result);
        Assert.Equal(schedule.BlueScore + schedule.RedScore, progress.Count);
        Assert.Equal(schedule.BlueScore, progress.Last().BlueScore);
        var won = league.GetMatchResult(schedule.Winner);
        Assert.Equal((1, schedule.NeedWin), (won.Win, won.WinSet));
        Assert.Equal(1, league.GetMatchResult(schedule.Loser).Lose);
        Assert.Equal(1, league.GetRank(schedule.Winner));

        // A schedule that already has its result gives nothing to apply; the task is resolved.
        var again = new GameJob { Schedule = schedule, Task = new Task<MatchSchedule>(), SeedRandom = new RandomWrapper(4) };
        Assert.Null(again.Play(false, GamePlayType.Random, null));
        Assert.False(again.Task.keepWaiting);
    }

    [Fact]
    public void BanpickJobNamesAChampionStillFree()
    {
        var config = ScriptableObject.CreateInstance<Config>();
        config.Game = ScriptableObject.CreateInstance<GameConfig>();
        config.Game.Entities = Enumerable.Range(0, 6).Select(i =>
        {
            var c = ScriptableObject.CreateInstance<ChampionInfo>();
            c.Name = "champ" + i;
            c.Attribute = new ChampionAttribute();
            return (EntityInfo)c;
        }).ToList();
        config.Game.BuildChampions();
        var today = SeasonSetup.NewStore(config);
        var order = new PatchOrderData();
        order.InitPatchOrder(today, null, config.Game);
        Store.Global.Add(order);

        var champs = config.Game.GetChampions();
        for (int seed = 0; seed < 20; seed++)
        {
            var banpick = new Banpick.RandomBanPick(config.Game, today.Patch, new RandomWrapper(seed));
            banpick.Ban(champs[0]);
            banpick.Ban(champs[1]);
            banpick.Pick(champs[2], TeamType.Blue, null);
            var job = new BanpickJob { Banpick = banpick, Team = TeamType.Red, IsPick = seed % 2 == 0, Result = new Task<string>() };

            job.Run();

            Assert.Contains(job.Result.Result, new[] { "champ3", "champ4", "champ5" });
        }
    }
}
