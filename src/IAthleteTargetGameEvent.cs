/// <summary>
/// Game event that also carries a target athlete, readable and replaceable.
/// </summary>
public interface IAthleteTargetGameEvent : IGameEvent {
    Athlete Target {
        get;
        set;
    }
}
