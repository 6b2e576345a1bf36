using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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

    static T Make<T>(System.Action<T> set) where T : ScriptableObject
    {
        var o = ScriptableObject.CreateInstance<T>();
        set(o);
        return o;
    }

    static Action MakeAction(string name, int endFrame, int delay, ActionEffect effect) => Make<Action>(a =>
    {
        a.Name = name;
        a.EndFrame = endFrame;
        a.Delay = delay;
        a.CheckMove = name == "BaseAttack";
        a.Conditions = new List<UseCondition>();
        a.Effects = new List<ActionEffect> { effect };
    });

    /// <summary>
    /// A store whose Config holds champions that walk to the nearest enemy and hit it, all
    /// available from patch 1 (made as GameTests makes them; the real ones are assets).
    /// </summary>
    static TodayData NewWorld(int champions)
    {
        var game = Make<GameConfig>(g =>
        {
            g.Setting = Make<GameSetting>(s =>
            {
                s.FramePerSecond = 30; s.GameLength = 600; s.RespawnTime = 90; s.Width = 800; s.Height = 400; s.Radius = 20; s.AssistFrame = 90;
                s.BlueSpawn = new SpawnRect { X = 50, Y = 100, Width = 100, Height = 200 };
                s.RedSpawn = new SpawnRect { X = 650, Y = 100, Width = 100, Height = 200 };
            });
            g.Entities = Enumerable.Range(0, champions).Select(i => (EntityInfo)Make<ChampionInfo>(c =>
            {
                c.Name = "champ" + i;
                c.Attack = 10 + 10 * i;
                c.MaxHp = 300;
                c.Attribute = new ChampionAttribute();
                c.Passive = new List<ActionEffect>();
                c.Actions = new List<ActionBase>
                {
                    MakeAction("Move", 5, 0, Make<MoveEffect>(m => { m.TargetType = ActionTargetType.Self; m.Type = MoveType.Move; m.Speed = 30; m.Duration = 5; m.Effect = ""; })),
                    MakeAction("BaseAttack", 10, 20, Make<AttackEffect>(e => { e.TargetType = ActionTargetType.Enemy; e.Range = 100; e.Coef = 1f; e.ApplyFrame = 5; e.Effects = new List<ActionEffect>(); })),
                };
            })).ToList();
        });
        game.BuildChampions();
        var growth = new ExpParams { Mul = 10, Exp = 2 };
        var today = SeasonSetup.NewStore(Make<Config>(c => { c.Game = game; c.Growth = Make<GrowthConfig>(g => { g.Stat = growth; g.Champ = growth; }); }));
        var order = new PatchOrderData();
        order.InitPatchOrder(today, null, game);
        Store.Global.Add(order);
        Store.Global.Add(new ChampionPatch());
        return today;
    }

    [Fact]
    public void SimulatedComputerSeriesIsRecorded()
    {
        NewWorld(8);
        var league = SeasonSetup.NewLeague(2, "team");
        league.Info.BanpickDepth = 20;
        foreach (var team in league.Teams)
            for (int i = 0; i < 2; i++)
            {
                var athlete = new Athlete(false, new AthleteStat { Attack = new ExpValue(10), Defence = new ExpValue(10), Exp = new List<ChampionExp>() }) { Name = team.NameKey + i, Properties = new List<AthleteProperty>(), Result = new PlayerResult() };
                Store.Global.Add(athlete);
                team.AddAthlete(athlete);
            }
        var schedule = league.CreateSchedule()[0];
        Store.Global.Add(schedule);
        var job = new GameJob
        {
            Config = Store.Global.Config.Game, Schedule = schedule, Task = new Task<MatchSchedule>(), SeedRandom = new RandomWrapper(5), Patch = 1,
            BlueNetwork = Store.Global.GetNetwork(schedule.BlueTeam.ID), RedNetwork = Store.Global.GetNetwork(schedule.RedTeam.ID),
        };

        job.Play(true, GamePlayType.Simulation, null).Apply();

        var stats = Store.Global.GetAll<GameStat>();
        Assert.Equal(schedule.BlueScore + schedule.RedScore, stats.Count);
        Assert.Equal(schedule.NeedWin, Math.Max(schedule.BlueScore, schedule.RedScore));
        Assert.All(stats, s => Assert.Equal(4, s.BluePick.Count + s.RedPick.Count));
        Assert.Equal(schedule.BlueKill, stats.Sum(s => s.Set % 2 == 1 ? s.BlueScore : s.RedScore));
        Assert.Equal(1, league.GetMatchResult(schedule.Winner).Win);
        Assert.Equal(stats.Count, league.GetPlayerResult(league.Teams[0].Athletes[0]).Set);
        Assert.Same(schedule, job.Task.Result);
    }

    [Fact]
    public void BanpickJobNamesAChampionStillFree()
    {
        var today = NewWorld(6);
        var config = Store.Global.Config;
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
