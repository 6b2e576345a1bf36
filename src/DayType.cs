/// <summary>
/// Day kinds, mostly distinct single bits; Award is 3, the same bits as Skip | Match.
/// </summary>
public enum DayType
{
    Empty = 0,
    Skip = 1,
    Match = 1 << 1,

    Award = 3,
    Patch = 1 << 3,
    Roster = 1 << 4,
    RecruitStart = 1 << 5,
    RecruitEnd = 1 << 6,
    Worlds = 1 << 7,
    Recruit = 1 << 8,
    Sponser = 1 << 9,
    MidPatch = 1 << 10,
}
