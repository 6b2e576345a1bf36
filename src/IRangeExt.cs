/*
 * Tests whether two points lie within an effect's range, using a Euclidean circle or a Chebyshev
 * square.
 */
using UnityEngine;
using System;

public static class IRangeExt {
    public static bool IsInRange(this IRange range, Vector2Int from, Vector2Int to) {
        var distance = range.GetEffectRange();
        switch (range.GetRangeShape()) {
            case RangeShape.Circle:
                return Vector2IntExt.DistanceSq(from, to) <= distance * distance;
            case RangeShape.Square:
                // Square uses the larger axis gap: from (0,0) to (3,5) the gap is 5, which is
                // inside range 5.
                return Mathf.Max(Mathf.Abs(from.x - to.x), Mathf.Abs(from.y - to.y)) <= distance;
            default:
                throw new InvalidOperationException();
        }
    }
}
