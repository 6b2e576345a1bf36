/// <summary>
/// Two enums: a game play mode and a One, Balance or All play scope.
/// </summary>
public enum GamePlayType
{
    Simulation,
    Random,
    Win,
    Lose,
    Auto,
    Stat
}

public enum PlayType
{
    One,
    Balance,
    All
}
