/// <summary>
/// A Worlds win; subscribed by AchievementChecker.
/// </summary>
public struct WorldsWinEvent
{
}
