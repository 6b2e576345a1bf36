/// <summary>
/// The day's action choice: none, training or rest.
/// </summary>
public enum TodayAction
{
    None,
    Training,
    Rest
}
