using System.Collections.Generic;

public static class RandomInterfaceExt
{
    /// <summary>
    /// In-place Fisher-Yates shuffle, so a seeded generator gives a reproducible order.
    /// </summary>
    public static void Shuffle<T>(this IRandomInterface rnd, IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = rnd.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    /// <summary>
    /// Uniform pick; the list must not be empty.
    /// </summary>
    public static T RandomSelect<T>(this IList<T> list, IRandomInterface rnd)
    {
        return list[rnd.Range(0, list.Count)];
    }
}
