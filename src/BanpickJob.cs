/// <summary>
/// Asks the AI for its next ban or pick on the player worker. It does not apply the choice;
/// MatchHandler does that with the name.
/// </summary>
public class BanpickJob : IRunJob
{
    public Banpick.IBanPick Banpick;
    public TeamType Team;
    public bool IsPick;
    public Task<string> Result;

    /// <summary>
    /// Only the AI's turns come here, so the recommendation is made as its own side.
    /// </summary>
    public void Run()
    {
        var champ = IsPick ? Banpick.RecommendPick(Team, true) : Banpick.RecommendBan(Team, true);
        Result.Resolve(champ.Name);
    }
}
