/// <summary>
/// Bits of TodayData.Days that ScheduleSlot shows (DayType's Skip, Match and Recruit values).
/// </summary>
public enum ScheduleSlotType
{
    Skip = 1,
    Match = 1 << 1,
    Member = 1 << 8,
}
