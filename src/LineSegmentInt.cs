/*
 * Integer geometry helpers. LineSegmentInt interpolates along a segment and tests whether two
 * segments cross using integer cross products. ConvexPolygonInt collects vertices and tests
 * whether a point lies strictly inside the polygon.
 */
using UnityEngine;

public struct LineSegmentInt
{
    public Vector2Int Start;
    public Vector2Int End;

    public LineSegmentInt(int sx, int sy, int ex, int ey)
    {
        Start = new Vector2Int(sx, sy);
        End = new Vector2Int(ex, ey);
    }

    public override string ToString()
    {
        return $"({Start.x},{Start.y}) - ({End.x},{End.y})";
    }

    public Vector2Int ByRate(float rate)
    {
        // Mathf.Lerp clamps rate to 0..1, and the cast truncates toward zero; e.g. (0,0)-(10,5) at
        // 0.5 gives (5,2).
        return new Vector2Int(
            (int)Mathf.Lerp(Start.x, End.x, rate),
            (int)Mathf.Lerp(Start.y, End.y, rate)
        );
    }

    public bool Intersect(LineSegmentInt other)
    {
        // divisor is the cross product of the two direction vectors; zero means the segments are
        // parallel or collinear, which counts as no intersection.
        var divisor = (End.x - Start.x) * (other.End.y - other.Start.y) - (End.y - Start.y) * (other.End.x - other.Start.x);
        if (divisor == 0) return false;

        var t12 = (Start.y - other.Start.y) * (other.End.x - other.Start.x) - (Start.x - other.Start.x) * (other.End.y - other.Start.y);
        var t34 = (Start.y - other.Start.y) * (End.x - Start.x) - (Start.x - other.Start.x) * (End.y - Start.y);
        
        // t12/divisor is the crossing's parameter on this segment and t34/divisor the one on
        // other; zero means the crossing falls on a Start point and is rejected, while a crossing
        // at an End still counts.
        if (t12 == 0 || t34 == 0) return false;
        // Both ratios are checked to lie in 0..1 without dividing, by requiring each numerator to
        // sit between 0 and divisor whichever sign divisor has.
        return (0 <= t12 && t12 <= divisor || divisor <= t12 && t12 <= 0) 
               && (0 <= t34 && t34 <= divisor || divisor <= t34 && t34 <= 0);
    }
}

public struct ConvexPolygonInt
{
    public System.Collections.Generic.List<Vector2Int> Vertices;
    
    public void Add(Vector2Int pos)
    {
        if (Vertices == null)
            Vertices = new System.Collections.Generic.List<Vector2Int>();
        Vertices.Add(pos);
    }

    public bool IsIn(Vector2Int v)
    {
        for (int i = 0; i < Vertices.Count; i++)
        {
            // Every edge must turn counterclockwise toward v, so a point on an edge or to its
            // right is outside; this requires the vertices to be added in counterclockwise order.
            var t = CCW(Vertices[i], Vertices[(i+1)%Vertices.Count], v);
            if (t == -1 || t == 0) return false;
        }

        return true;
    }

    private int CCW(Vector2Int a, Vector2Int b, Vector2Int v)
    {
        int two_triangle_area =
            a.x * b.y + b.x * v.y + v.x * a.y
            - a.y * b.x - b.y * v.x - v.y * a.x;

        // The value is twice the signed area of triangle a, b, v; positive means v lies to the
        // left of a→b.
        if (two_triangle_area > 0) return 1;
        if (two_triangle_area < 0) return -1;

        return 0;
    }
    
}
