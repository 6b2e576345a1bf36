/// <summary>
/// IRandomInterface over UnityEngine.Random, so main thread only; int Range excludes max.
/// </summary>
public class UnityRandom : IRandomInterface
{
    public int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
