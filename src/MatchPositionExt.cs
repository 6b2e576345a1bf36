/// <summary>
/// Maps the three match positions to their localization keys and returns an empty string for any
/// other value.
/// </summary>
public static class MatchPositionExt
{
    public static string ToI18nString(this MatchPosition pos)
    {
        switch (pos)
        {
            case MatchPosition.Dealer:
                return "athlete.position.dealer";
            case MatchPosition.Tanker:
                return "athlete.position.tanker";
            case MatchPosition.Healer:
                return "athlete.position.healer";
        }

        return "";
    }
}
