/*
 * Plays 2v2 games of the shipped champions to the end and checks the outcome against the frames
 * produced. MakeGame loads the config, builds the champions, replaces Store.Global and seats one
 * athlete per champion with a seeded RandomWrapper, so a seed fixes the whole game. Play then runs
 * frames until IsEnd. The tests check score and kill bookkeeping, the final stat events,
 * determinism across runs and threads, and the overtime and sudden-death rules for a tie.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

[Collection("Store.Global")]
public class GameTests
{
    /// <summary>
    /// Every athlete has the same stats and no properties or champion experience, so only the
    /// champions and the seed set the games apart.
    /// </summary>
    static Athlete MakeAthlete(int id) => new Athlete(false, new AthleteStat { Attack = new ExpValue(10), Defence = new ExpValue(10), Exp = new List<ChampionExp>() })
    {
        ID = id, Name = $"A{id}", Properties = new List<AthleteProperty>()
    };

    /// <summary>
    /// A 2v2 set of the shipped champions; harmless ones are patched down to no Attack and Magic.
    /// </summary>
    static Game MakeGame(int seed, string[] blue, string[] red, bool harmless = false)
    {
        var config = World.Load();
        config.Game.BuildChampions();
        Store.Global = new Store(config, "test", false);
        // The seeded RandomWrapper is the game's source of chance, which is what lets equal seeds
        // replay alike.
        var game = new Game(2, 1, config.Game, null, null, new RandomWrapper(seed));
        for (var i = 0; i < 4; i++)
        {
            var name = i < 2 ? blue[i] : red[i - 2];
            var info = config.Game.GetEntity<ChampionInfo>(name);
            // Subtracting the champion's own Attack and Magic brings both to zero, which the tie
            // test relies on to keep the score level.
            var patch = harmless ? new PatchData(name) { Attack = -info.Attack, Magic = -info.Magic } : new PatchData(name);
            // Slots 0 and 1 go to blue and 2 and 3 to red, and athlete IDs follow the slot.
            game.AddChampion(name, i < 2 ? TeamType.Blue : TeamType.Red, MakeAthlete(i), false, false, patch);
        }
        return game;
    }

    // Hunter and Warlock outscore Rogue and Priest.
    static readonly string[] Blue = { "Hunter", "Warlock" }, Red = { "Rogue", "Priest" };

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
        var game = MakeGame(7, Blue, Red);
        var frames = Play(game);

        Assert.NotEqual(game.BlueScore, game.RedScore);
        Assert.True(game.BlueScore > game.RedScore);
        Assert.False(game.IsOvertime);
        // Frames 0 to GameLength make GameLength + 1 frames when no overtime is played.
        Assert.Equal(game.Config.Setting.GameLength + 1, frames.Count);
        Assert.Equal(4, frames[0].Spawned.Count);
        Assert.True(frames.Last().IsLast);
        Assert.Equal(1, frames.Count(f => f.IsLast));
        for (var i = 0; i < frames.Count; i++)
        {
            // Every event is stamped with the index of the frame that produced it.
            Assert.All(frames[i].EntityEvents, e => Assert.Equal(i, e.Frame));
        }

        var kills = frames.SelectMany(f => f.EntityEvents).OfType<KillEvent>().ToList();
        foreach (var (team, score) in new[] { (TeamType.Blue, game.BlueScore), (TeamType.Red, game.RedScore) })
        {
            // A team's score must equal its KillEvents, its champions' kills, and the deaths on
            // the other side.
            Assert.Equal(score, kills.Count(k => k.Team == team));
            Assert.Equal(score, game.FindChampions(c => c.Team != team).Sum(c => c.Stat.Stat.Death));
            Assert.Equal(score, game.FindChampions(c => c.Team == team).Sum(c => c.Stat.Stat.Kill));
        }
    }

    [Fact]
    public void LastStatEventsHoldTheKillThatEndsTheGame()
    {
        // Seed 0 ends in sudden death on a kill.
        var game = MakeGame(0, new[] { "Swordman", "Knight" }, new[] { "Mage", "Archer" });
        var frames = Play(game);
        Assert.True(game.IsSuddenDeath);
        Assert.Single(frames.Last().EntityEvents.OfType<KillEvent>());

        var events = frames.SelectMany(f => f.EntityEvents).OfType<MatchStatEvent>().ToList();
        foreach (var c in game.FindChampions(c => true))
        {
            // The last MatchStatEvent of each champion must already hold its final kill, death and
            // assist counts.
            var live = events.Last(e => e.Entity == c.Name).Stat;
            Assert.Equal((c.Stat.Stat.Kill, c.Stat.Stat.Death, c.Stat.Stat.Assist), (live.Kill, live.Death, live.Assist));
        }
    }

    [Fact]
    public void SameSeedGivesSameResultOnAnyThread()
    {
        var first = Trace(Play(MakeGame(11, Blue, Red)));
        var again = Trace(Play(MakeGame(11, Blue, Red)));
        var onWorker = "";
        var game = MakeGame(11, Blue, Red);
        // The game is built on the test thread but played on a worker; Join ensures onWorker is
        // written before it is read.
        var worker = new Thread(() => onWorker = Trace(Play(game)));
        worker.Start();
        worker.Join();

        // The trace must contain a kill, so the equality checks compare a real game and not two
        // empty strings.
        Assert.Contains(nameof(KillEvent), first);
        Assert.Equal(first, again);
        Assert.Equal(first, onWorker);
    }

    [Fact]
    public void TieAtGameLengthGoesToOvertimeThenSuddenDeath()
    {
        // Harmless champions deal no damage, so the score stays level and only time moves the game
        // on.
        var game = MakeGame(3, Blue, Red, true);
        var s = game.Config.Setting;
        // Overtime lasts ten seconds of frames.
        var overtime = s.FramePerSecond * 10;
        // This runs frames 0 to GameLength, the full length of a normal game.
        for (var f = 0; f <= s.GameLength; f++) game.RunFrame();
        Assert.False(game.IsEnd);
        Assert.False(game.IsOvertime);

        for (var f = s.GameLength + 1; f < s.GameLength + overtime; f++) game.RunFrame();
        Assert.True(game.IsOvertime);
        Assert.False(game.IsSuddenDeath);

        game.RunFrame();
        Assert.False(game.IsEnd);
        Assert.True(game.IsSuddenDeath);

        game.RunFrame();
        Assert.False(game.IsEnd);
        // Once a side leads in sudden death, the next frame ends the game.
        game.RedScore++;
        Assert.True(game.RunFrame().IsLast);
        Assert.True(game.IsEnd);
    }
}
