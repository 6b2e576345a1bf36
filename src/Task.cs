/// <summary>
/// The project's one-shot promise (not System.Threading.Tasks). Resolve may be called from any
/// thread, and again harmlessly; a coroutine that yields the task waits until it is resolved.
/// </summary>
public class Task<T> : UnityEngine.CustomYieldInstruction
{
    private volatile bool Done;

    public T Result { get; private set; }

    public override bool keepWaiting => !Done;

    public void Resolve(T value)
    {
        // Result is written before the volatile flag, so a reader that sees Done also sees it.
        Result = value;
        Done = true;
    }
}
