/// <summary>
/// Schedule progress snapshot with both scores, and an event naming a recruit by ID.
/// </summary>
public struct ScheduleProgressResult
{
    public float Progress;
    public int BlueScore;
    public int RedScore;
    public MatchSchedule Schedule;
}

public struct RecruitEvent
{
    public int ID;
}
