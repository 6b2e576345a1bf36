using UnityEngine;

public static class Vector2IntExt
{
    /// <summary>
    /// Squared distance, compared with squared ranges.
    /// </summary>
    public static int DistanceSq(this Vector2Int a, Vector2Int b)
    {
        int dx = a.x - b.x;
        int dy = a.y - b.y;
        return dx * dx + dy * dy;
    }
}
