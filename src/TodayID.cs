/// <summary>
/// Enum with one member, Today, whose value is 0.
/// </summary>
public enum TodayID
{
    Today = 0,
}
