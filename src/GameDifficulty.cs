/// <summary>
/// Three game difficulty levels, declared Normal, Hard, Unfair.
/// </summary>
public enum GameDifficulty
{
    Normal,
    Hard,
    Unfair,
}
