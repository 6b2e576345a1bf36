using System.Collections.Concurrent;
using System.Collections.Generic;

/// <summary>
/// Plays one game to its end on a worker thread.
/// </summary>
public class PlayerGameJob : IRunJob
{
    public ConcurrentQueue<GameFrameData> Frames;
    public Game Game;
    public bool PutFrame;
    public Task<Game> EndTask;
    public Banpick.MultiNetwork Network;
    public int Seed;
    public List<Athlete> Blues;
    public List<Athlete> Reds;
    public int PlayerCount;

    /// <summary>
    /// Frames go to Frames only when PutFrame is set; EndTask, if any, gets the finished game.
    /// </summary>
    public void Run()
    {
        GameFrameData frame;
        do
        {
            frame = Game.RunFrame();
            if (PutFrame)
                Frames.Enqueue(frame);
        } while (!frame.IsLast);

        EndTask?.Resolve(Game);
    }

    /// <summary>
    /// Both sides ban and pick (with one advisor, or one per side) with the teams' athletes as they
    /// are when it starts, which may differ from Blues/Reds taken when the job was queued; each
    /// athlete takes the champion the advisor rates best for them, then the game is played.
    /// </summary>
    public void RunWithBanpick(Banpick.IBanPick banpick, Banpick.IBanPick redBanpick = null)
    {
        // The draft's athletes, in the order it lists their picks; one released while it runs
        // (out of the team, its ID -1) still plays this game.
        var blues = Game.BlueTeam.Athletes.GetRange(0, PlayerCount);
        var reds = Game.RedTeam.Athletes.GetRange(0, PlayerCount);
        var (bluePicks, redPicks) = Banpick.BanpickUtil.RunBanpick(banpick, redBanpick ?? banpick, Game, PlayerCount);
        for (var i = 0; i < bluePicks.Count; i++)
            Game.AddChampion(bluePicks[i].Champ.Name, TeamType.Blue, blues[i]);
        for (var i = 0; i < redPicks.Count; i++)
            Game.AddChampion(redPicks[i].Champ.Name, TeamType.Red, reds[i]);
        Run();
    }
}
