/// <summary>
/// Maps each LeagueLevel to its display text key and steps one rung along the ladder Amateur,
/// SemiPro, Pro2, Pro. Unlisted levels give an empty key.
/// </summary>
public static class LeagueLevelExt
{
    public static string ToI18nString(this LeagueLevel level) => level switch
    {
        LeagueLevel.Amateur => "league.level.amateur",
        LeagueLevel.SemiPro => "league.level.semi_pro",
        LeagueLevel.Pro2 => "league.level.pro2",
        LeagueLevel.Pro => "league.level.pro",
        _ => ""
    };

    /// <summary>
    /// Returns null at the top rung Pro, so callers must handle there being no higher level.
    /// </summary>
    public static LeagueLevel? Next(this LeagueLevel level) => level switch
    {
        LeagueLevel.Amateur => LeagueLevel.SemiPro,
        LeagueLevel.SemiPro => LeagueLevel.Pro2,
        LeagueLevel.Pro2 => LeagueLevel.Pro,
        _ => (LeagueLevel?)null
    };

    /// <summary>
    /// Returns null for Amateur, the bottom rung.
    /// </summary>
    public static LeagueLevel? Prev(this LeagueLevel level) => level switch
    {
        LeagueLevel.SemiPro => LeagueLevel.Amateur,
        LeagueLevel.Pro2 => LeagueLevel.SemiPro,
        LeagueLevel.Pro => LeagueLevel.Pro2,
        _ => (LeagueLevel?)null
    };
}
