/// <summary>
/// Event carrying an ID and a condition delta for the locker room.
/// </summary>
public struct LockerRoomDeltaConditionEvent
{
    public int ID;
    public int Delta;
}
