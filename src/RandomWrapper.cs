/// <summary>
/// Seeded generator: one seed gives one sequence. Safe on worker threads (locked per instance) and
/// never touches UnityEngine.Random. Int Range excludes max as Unity's does; float Range includes it.
/// </summary>
public class RandomWrapper : IRandomInterface
{
    private readonly System.Random Rnd;

    public RandomWrapper(int seed)
    {
        Rnd = new System.Random(seed);
    }

    public int Range(int min, int max)
    {
        // An empty range such as Range(0, 0) gives min instead of throwing.
        lock (Rnd) return max <= min ? min : Rnd.Next(min, max);
    }

    public float Range(float min, float max)
    {
        lock (Rnd) return min + (max - min) * (Rnd.Next(0x1000001) / (float)0x1000000);
    }
}
