/*
 * Provides 2D geometry helpers. Segments test for a strict crossing, and a convex polygon tests
 * for strict containment.
 */
using System.Collections.Generic;
using UnityEngine;

public struct LineSegment
{
    public Vector2 Start;
    public Vector2 End;

    public LineSegment(float sx, float sy, float ex, float ey)
    {
        Start = new Vector2(sx, sy);
        End = new Vector2(ex, ey);
    }

    public override string ToString()
    {
        return $"({Start.x},{Start.y}) - ({End.x},{End.y})";
    }

    public Vector2 ByRate(float rate)
    {
        return Vector2.Lerp(Start, End, rate);
    }

    public bool Intersect(LineSegment other)
    {
        // This is the 2D cross product of the two direction vectors. It is zero for parallel or
        // collinear segments, and those are treated as not crossing.
        float denominator = (End.x - Start.x) * (other.End.y - other.Start.y) - (End.y - Start.y) * (other.End.x - other.Start.x);

        if (denominator == 0)
        {
            return false;
        }

        // ua and ub give the crossing point's position along this segment and along the other one.
        // For (0,0)-(2,2) against (0,2)-(2,0), the denominator is -8 and both values are 0.5, so
        // the segments cross.
        float ua = ((Start.y - other.Start.y) * (other.End.x - other.Start.x) - (Start.x - other.Start.x) * (other.End.y - other.Start.y)) / denominator;
        float ub = ((Start.y - other.Start.y) * (End.x - Start.x) - (Start.x - other.Start.x) * (End.y - Start.y)) / denominator;

        // 兩個其中有等於的狀況在此不用考慮
        if (ua == 0 || ub == 0)
        {
            return false;
        }

        // The bounds are exclusive, so segments that only touch at an endpoint do not count as
        // crossing.
        return ua > 0 && ua < 1 && ub > 0 && ub < 1;
    }
}

public struct ConvexPolygon
{
    public List<Vector2> Vertices;

    public bool Contains(Vector2 v)
    {
        // A point counts as inside only if it lies strictly left of every edge, so the vertices
        // must run counter-clockwise. Points on an edge are outside, and an empty vertex list
        // returns true.
        for (int i = 0; i < Vertices.Count; i++)
        {
            float ccw = CCW(Vertices[i], Vertices[(i + 1) % Vertices.Count], v);
            if (ccw == -1 || ccw == 0)
                return false;
        }
        return true;
    }

    private int CCW(Vector2 a, Vector2 b, Vector2 v)
    {
        // This is twice the signed area of triangle a, b, v; its sign tells which side of edge a-b
        // the point v lies on.
        float tmp = a.x * b.y + b.x * v.y + v.x * a.y - a.y * b.x - b.y * v.x - v.y * a.x;
        if (tmp > 0)
            return 1; // CCW
        else if (tmp < 0)
            return -1; // CW
        else
            return 0; // edge
    }
}
