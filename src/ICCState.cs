/// <summary>
/// Exposes a read-only IsCC flag for whatever state implements it.
/// </summary>
public interface ICCState {
    bool IsCC {
        get;
    }
}
