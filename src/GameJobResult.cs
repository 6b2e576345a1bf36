using System.Collections.Generic;

/// <summary>
/// A played series, applied on the main thread the way MatchHandler records the player's own.
/// </summary>
public class GameJobResult
{
    public MatchSchedule Schedule;
    public Task<MatchSchedule> Task;
    /// <summary> The simulated sets in order; empty when the result was decided without games. </summary>
    public List<Game> Games = new List<Game>();
    /// <summary> Sets and kills of the schedule's blue and red teams. </summary>
    public int BlueScore;
    public int RedScore;
    public int BlueKill;
    public int RedKill;

    /// <summary>
    /// Each game's stats, player results, champion patch tallies and network, then the series on
    /// the schedule (and through it the standings); finally Task is resolved.
    /// </summary>
    public void Apply()
    {
        foreach (var game in Games)
        {
            var stats = new List<AthleteMatchStat>();
            foreach (var champ in game.FindChampions(c => true))
            {
                stats.Add(new AthleteMatchStat { Stat = champ.Stat.Stat, AthleteID = champ.Athlete.ID });
                Schedule.Competition?.ApplyPlayerResult(game, champ.Stat.Stat, Store.Global.Get<Athlete>(champ.Athlete.ID));
            }
            game.SaveStat(Schedule, game.BlueScore > game.RedScore ? TeamType.Blue : TeamType.Red, game.BlueScore, game.RedScore, stats);
            Store.Global.Get<ChampionPatch>(0).ApplyMatchResult(game, false);
            var withBlueTeamID = game.BlueTeam.ID == 0 ? game.RedTeam.ID : game.BlueTeam.ID;
            Store.Global.AdjustNetwork(withBlueTeamID, game, game.BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue);
        }

        Schedule.ApplyMatchResult(BlueScore, RedScore, BlueKill, RedKill);
        Task?.Resolve(Schedule);
    }
}
