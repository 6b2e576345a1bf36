/// <summary>
/// A job for GameRunner's worker queues.
/// </summary>
public interface IRunJob
{
}
