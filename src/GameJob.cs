using System.Collections.Concurrent;
using System.Collections.Generic;

/// <summary>
/// Plays a scheduled series off the main thread; its GameJobResult is applied on the main thread.
/// </summary>
public class GameJob : IRunJob
{
    public GamePlayType Type;
    public GameConfig Config;
    public MatchSchedule Schedule;
    public Task<MatchSchedule> Task;
    public RandomWrapper SeedRandom;
    public int Patch;
    public Banpick.MultiNetwork BlueNetwork;
    public Banpick.MultiNetwork RedNetwork;

    /// <summary>
    /// Sets are played until one team has Schedule.NeedWin; the schedule's blue team plays blue in
    /// odd sets and red in even ones, as in MatchHandler. Win and Lose force the result for the
    /// schedule's blue team and Stat weighs the first teams' attack plus defence, all without
    /// games; the other types simulate each set, with a ban/pick by each side's network when
    /// useBanpick and not Random (random picks otherwise). Returns null, with Task resolved,
    /// when the schedule already has its result.
    /// </summary>
    public GameJobResult Play(bool useBanpick, GamePlayType type, ConcurrentQueue<ScheduleProgressResult> progressOut)
    {
        if (Schedule.IsPlaying)
        {
            Task?.Resolve(Schedule);
            return null;
        }

        var result = new GameJobResult { Schedule = Schedule, Task = Task };
        var team1 = Schedule.BlueTeam;
        var team2 = Schedule.RedTeam;
        var playerCount = Schedule.PlayerCount;
        var depth = Schedule.Competition == null ? 1000 : Schedule.Competition.Info.BanpickDepth;
        int win1 = 0, win2 = 0;

        for (int set = 1; win1 < Schedule.NeedWin && win2 < Schedule.NeedWin; set++)
        {
            bool team1Win;
            switch (type)
            {
                case GamePlayType.Win:
                    team1Win = true;
                    break;
                case GamePlayType.Lose:
                    team1Win = false;
                    break;
                case GamePlayType.Stat:
                    int stat1 = team1.Attack + team1.Defence, stat2 = team2.Attack + team2.Defence;
                    team1Win = SeedRandom.Range(0f, 1f) * (stat1 + stat2) < stat1;
                    break;
                default:
                    var blue = set % 2 == 1 ? team1 : team2;
                    var red = set % 2 == 1 ? team2 : team1;
                    var seed = SeedRandom.Range(0, 100000000);
                    var game = new Game(playerCount, set, Config, blue, red, new RandomWrapper(seed), false, blue.Strategy, red.Strategy);
                    Banpick.IBanPick blueBanpick, redBanpick;
                    if (useBanpick && type != GamePlayType.Random)
                    {
                        var blueMonte = new Banpick.MonteBanPick(blue == team1 ? BlueNetwork : RedNetwork, Config, Patch, new RandomWrapper(seed), playerCount, depth);
                        var redMonte = new Banpick.MonteBanPick(red == team1 ? BlueNetwork : RedNetwork, Config, Patch, new RandomWrapper(seed + 1), playerCount, depth);
                        blueMonte.SetStrategy(blue.Strategy, red.Strategy);
                        redMonte.SetStrategy(blue.Strategy, red.Strategy);
                        (blueBanpick, redBanpick) = (blueMonte, redMonte);
                    }
                    else
                    {
                        blueBanpick = redBanpick = new Banpick.RandomBanPick(Config, Patch, new RandomWrapper(seed));
                    }
                    new PlayerGameJob { Game = game, PlayerCount = playerCount }.RunWithBanpick(blueBanpick, redBanpick);
                    result.Games.Add(game);
                    // A tie counts as a red win.
                    team1Win = (game.BlueScore > game.RedScore) == (blue == team1);
                    result.BlueKill += blue == team1 ? game.BlueScore : game.RedScore;
                    result.RedKill += blue == team1 ? game.RedScore : game.BlueScore;
                    break;
            }

            if (team1Win)
                win1++;
            else
                win2++;
            progressOut?.Enqueue(new ScheduleProgressResult
            {
                Schedule = Schedule,
                Progress = (float)(win1 + win2) / (Schedule.NeedWin * 2 - 1),
                BlueScore = win1,
                RedScore = win2,
            });
        }

        result.BlueScore = win1;
        result.RedScore = win2;
        return result;
    }
}
