using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Store.Global")]
public class GameTests
{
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

    // A champion that walks to the nearest enemy and hits it.
    static ChampionInfo MakeChampion(string name, int attack, float coef) => Make<ChampionInfo>(c =>
    {
        c.Name = name;
        c.Attack = attack;
        c.MaxHp = 300;
        c.Passive = new List<ActionEffect>();
        c.Actions = new List<ActionBase>
        {
            MakeAction("Move", 5, 0, Make<MoveEffect>(m => { m.TargetType = ActionTargetType.Self; m.Type = MoveType.Move; m.Speed = 30; m.Duration = 5; m.Effect = ""; })),
            MakeAction("BaseAttack", 10, 20, Make<AttackEffect>(e => { e.TargetType = ActionTargetType.Enemy; e.Range = 100; e.Coef = coef; e.ApplyFrame = 5; e.Effects = new List<ActionEffect>(); })),
        };
    });

    static GameConfig MakeConfig(int gameLength)
    {
        var game = Make<GameConfig>(g =>
        {
            g.Setting = Make<GameSetting>(s =>
            {
                s.FramePerSecond = 30; s.GameLength = gameLength; s.RespawnTime = 90; s.Width = 800; s.Height = 400; s.Radius = 20; s.AssistFrame = 90;
                s.BlueSpawn = new SpawnRect { X = 50, Y = 100, Width = 100, Height = 200 };
                s.RedSpawn = new SpawnRect { X = 650, Y = 100, Width = 100, Height = 200 };
            });
            g.Entities = new List<EntityInfo> { MakeChampion("Strong", 60, 1f), MakeChampion("Weak", 5, 1f), MakeChampion("Harmless", 0, 0f) };
        });
        game.BuildChampions();
        var growth = new ExpParams { Mul = 10, Exp = 2 };
        Store.Global = new Store(Make<Config>(c => { c.Game = game; c.Growth = Make<GrowthConfig>(g => { g.Stat = growth; g.Champ = growth; }); }), "test", false);
        return game;
    }

    static Athlete MakeAthlete(int id) => new Athlete(false, new AthleteStat { Attack = new ExpValue(10), Defence = new ExpValue(10), Exp = new List<ChampionExp>() })
    {
        ID = id, Name = $"A{id}", Properties = new List<AthleteProperty>()
    };

    static Game MakeGame(int seed, string blue, string red, int gameLength = 1800)
    {
        var game = new Game(2, 1, MakeConfig(gameLength), null, null, new RandomWrapper(seed), true);
        for (var i = 0; i < 2; i++)
        {
            game.AddChampion(blue, TeamType.Blue, MakeAthlete(i), false, false, new PatchData(blue));
            game.AddChampion(red, TeamType.Red, MakeAthlete(i + 2), false, false, new PatchData(red));
        }
        return game;
    }

    static List<GameFrameData> Play(Game game)
    {
        var frames = new List<GameFrameData>();
        while (!game.IsEnd) frames.Add(game.RunFrame());
        return frames;
    }

    static string Trace(List<GameFrameData> frames) =>
        string.Join(";", frames.SelectMany(f => f.EntityEvents).Select(e => $"{e.GetType().Name}:{e.Entity}:{e.Frame}"));

    [Fact]
    public void TwoOnTwoPlaysToAWinnerWithKillsForTheKillersTeam()
    {
        var game = MakeGame(7, "Strong", "Weak");
        var frames = Play(game);

        Assert.NotEqual(game.BlueScore, game.RedScore);
        Assert.True(game.BlueScore > game.RedScore);
        Assert.False(game.IsOvertime);
        Assert.Equal(1801, frames.Count);
        Assert.Equal(4, frames[0].Spawned.Count);
        Assert.True(frames.Last().IsLast);
        Assert.Equal(1, frames.Count(f => f.IsLast));
        for (var i = 0; i < frames.Count; i++)
        {
            Assert.All(frames[i].EntityEvents, e => Assert.Equal(i, e.Frame));
        }

        var kills = frames.SelectMany(f => f.EntityEvents).OfType<KillEvent>().ToList();
        Assert.Equal(game.BlueScore, kills.Count(k => k.Team == TeamType.Blue));
        Assert.Equal(game.BlueScore, game.FindChampions(c => c.Team == TeamType.Red).Sum(c => c.Stat.Stat.Death));
        Assert.Equal(game.BlueScore, game.FindChampions(c => c.Team == TeamType.Blue).Sum(c => c.Stat.Stat.Kill));
    }

    [Fact]
    public void SameSeedGivesSameResultOnAnyThread()
    {
        var first = Trace(Play(MakeGame(11, "Strong", "Weak")));
        var again = Trace(Play(MakeGame(11, "Strong", "Weak")));
        var onWorker = "";
        var game = MakeGame(11, "Strong", "Weak");
        var worker = new Thread(() => onWorker = Trace(Play(game)));
        worker.Start();
        worker.Join();

        Assert.Equal(first, again);
        Assert.Equal(first, onWorker);
    }

    [Fact]
    public void TieAtGameLengthGoesToOvertimeThenSuddenDeath()
    {
        var game = MakeGame(3, "Harmless", "Harmless", 60);
        var overtime = 30 * 10;
        for (var f = 0; f <= 60; f++) game.RunFrame();
        Assert.False(game.IsEnd);
        Assert.False(game.IsOvertime);

        for (var f = 61; f < 60 + overtime; f++) game.RunFrame();
        Assert.True(game.IsOvertime);
        Assert.False(game.IsSuddenDeath);

        game.RunFrame();
        Assert.False(game.IsEnd);
        Assert.True(game.IsSuddenDeath);

        game.RunFrame();
        Assert.False(game.IsEnd);
        game.RedScore++;
        Assert.True(game.RunFrame().IsLast);
        Assert.True(game.IsEnd);
    }
}
