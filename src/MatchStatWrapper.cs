/// <summary>
/// Wraps a single MatchStat in a class object.
/// </summary>
public class MatchStatWrapper
{
    public MatchStat Stat;
}
