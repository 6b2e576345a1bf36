/// <summary>
/// Three small EntityEvent types, each built from an entity and a frame, carrying at most one extra
/// value: an effect type string, nothing, or a duration.
/// </summary>
public class EffectRemoveEvent : EntityEvent
{
    public string Type;

    public EffectRemoveEvent(int entity, int frame, string type) : base(entity, frame)
    {
        Type = type;
    }
}
/// <summary>
/// Raised by ActionStackState each time it counts a new run of the action it watches.
/// </summary>
public class StackEvent : EntityEvent
{
    public StackEvent(int entity, int frame) : base(entity, frame)
    {
    }
}
public class StackApplyEvent : EntityEvent
{
    public int Duration;

    public StackApplyEvent(int entity, int frame, int duration) : base(entity, frame)
    {
        Duration = duration;
    }
}
