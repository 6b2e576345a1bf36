/// <summary>
/// Maps Blue to Red and any other team value to Blue.
/// </summary>
public static class TeamTypeExt
{
    public static TeamType Enemy(this TeamType type)
    {
        return type == TeamType.Blue ? TeamType.Red : TeamType.Blue;
    }
}
