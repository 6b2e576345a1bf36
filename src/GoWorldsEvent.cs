/// <summary>
/// Published when the player's team finishes top three of the top league and goes to Worlds.
/// </summary>
public struct GoWorldsEvent
{
}
