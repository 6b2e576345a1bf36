/// <summary>
/// League tiers, declared Amateur, SemiPro, Pro2, Pro.
/// </summary>
public enum LeagueLevel
{
    Amateur,
    SemiPro,
    Pro2,
    Pro,
}
