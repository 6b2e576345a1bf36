using System.Collections.Generic;

/// <summary>
/// MaxBy/MinBy return the first element with the largest/smallest key, or default (null) on an
/// empty sequence. In the global namespace they are found before System.Linq's, without ambiguity.
/// </summary>
public static class EnumerableExt
{
    public static T MaxBy<T, K>(this IEnumerable<T> source, System.Func<T, K> key)
    {
        return Best(source, key, 1);
    }

    public static T MinBy<T, K>(this IEnumerable<T> source, System.Func<T, K> key)
    {
        return Best(source, key, -1);
    }

    public static T MaxBy<T>(this IEnumerable<T> source, IComparer<T> comparer)
    {
        return Best(source, v => v, 1, comparer);
    }

    private static T Best<T, K>(IEnumerable<T> source, System.Func<T, K> key, int sign, IComparer<K> comparer = null)
    {
        comparer ??= Comparer<K>.Default;
        T best = default;
        K bestKey = default;
        bool first = true;
        foreach (var v in source)
        {
            var k = key(v);
            if (first || sign * comparer.Compare(k, bestKey) > 0)
            {
                best = v;
                bestKey = k;
            }
            first = false;
        }
        return best;
    }
}
