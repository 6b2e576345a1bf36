/// <summary>
/// Enum with one member, User, whose value is 0.
/// </summary>
public enum TeamID
{
    User = 0,
}
