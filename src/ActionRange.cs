/*
 * Defines range shapes, action range and target kinds, and IsInRange, which effects use to test
 * whether a position lies within an IRange's reach from a user position.
 */
using UnityEngine;
using UnityEngine.Serialization;

public enum RangeShape
{
    Circle = 0,
    Square,
    Band,
    None
}

public static class IRangeExt
{
    /// <summary>
    /// Circle compares the squared distance with the squared range, and Square checks each axis on
    /// its own. With range 5, (0,0) to (3,4) passes both tests (25 ≤ 25), while (5,5) passes only
    /// Square. Band and None always return false.
    /// </summary>
    public static bool IsInRange(IRange range, Vector2Int from, Vector2Int to)
    {
        switch (range.GetRangeShape())
        {
            case RangeShape.Circle:
                int dif = range.GetEffectRange();
                return Vector2IntExt.DistanceSq(from, to) <= dif * dif;
            case RangeShape.Square:
                dif = range.GetEffectRange();
                return Mathf.Abs(from.x - to.x) <= dif && Mathf.Abs(from.y - to.y) <= dif;
        }
        return false;
    }
}

public interface IRange
{
    public int GetEffectRange();
    public RangeShape GetRangeShape();
}

public enum ActionRangeType
{
    Self = 0,
    Circle,
    Line,
    HalfCircle
}

public enum TargetType
{
    Enemy = 0,
    Self
}
