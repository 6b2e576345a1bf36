/*
 * Picks one approach point for a unit at start: each goal circle (Center, radius From) yields the
 * point on it facing start, shifted by the ally-distance strategy and the allowed approach side,
 * or its crossings with the inner border when that point is too close to an edge. Find drops
 * candidates well inside any goal and returns the one nearest start, or an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathFinderInt
{
  public delegate int GoalChecker(Vector2Int v);
  private readonly int width;
  private readonly int height;
  private readonly int radius;
  private readonly PathFinderMoveType side;
  private Vector2Int start;
  private Vector2Int mid;
  private StrategyAllyDistance strategy;
  private List<Goal> goals = new List<Goal>();

  public PathFinderInt(
      int width,
      int height,
      Vector2Int start,
      int radius,
      TeamType team,
      SideType side,
      StrategyAllyDistance strategy,
      Vector2Int mid)
  {
    this.width = width;
    this.height = height;
    this.start = start;
    this.radius = radius;
    this.mid = mid;
    this.strategy = strategy;
    // Blue allies and red enemies get Left, blue enemies and red allies get Right; Left keeps
    // approach points off a goal's right side, Right off its left side.
    if ((side == SideType.Ally && team == TeamType.Blue) ||
        (side == SideType.Enemy && team == TeamType.Red))
    {
      this.side = PathFinderMoveType.Left;
    }
    else if ((side == SideType.Enemy && team == TeamType.Blue) ||
             (side == SideType.Ally && team == TeamType.Red))
    {
      this.side = PathFinderMoveType.Right;
    }
    else
    {
      this.side = PathFinderMoveType.None;
    }
  }

  public void AddGoal(Goal goal)
  {
    goals.Add(goal);
  }

  public List<Vector2Int> Find()
  {
    List<Vector2Int> targetPositions = new List<Vector2Int>();
    foreach (Goal goal in goals)
    {
      targetPositions.AddRange(FindTargetPos(start, goal));
    }
    // A candidate closer than From - 5 to any goal's center is dropped, even one that came from
    // another goal; e.g. From 30 rejects squared distances up to 625.
    targetPositions.RemoveAll(p => IsIn(p));
    if (targetPositions.Count == 0)
    {
      return new List<Vector2Int>();
    }
    else
    {
      return new List<Vector2Int>
      {
        targetPositions.MinBy(v => v.DistanceSq(start))
      };
    }
  }

  private bool IsIn(Vector2Int p)
  {
    foreach (Goal goal in goals)
    {
      if (goal.Center.DistanceSq(p) <= (goal.From - 5) * (goal.From - 5))
      {
        return true;
      }
    }
    return false;
  }

  private List<Vector2Int> FindTargetPos(Vector2Int start, Goal goal)
  {
    if (strategy != StrategyAllyDistance.None)
    {
      // start is a struct copy, so the field is untouched; integer division halves the
      // mid-to-start vector, e.g. start (40,10) and mid (20,10) give offset (10,0), moving start
      // to (50,10), or to (30,10) for Near.
      Vector2Int offset = (start - mid) / 2;
      if (strategy == StrategyAllyDistance.Near)
      {
        offset = -offset;
      }
      start.x += Mathf.RoundToInt(offset.x);
      start.y += Mathf.RoundToInt(offset.y);
    }
    // A start equal to the center normalizes to zero, making pos the center itself.
    Vector2 direction = start - goal.Center;
    direction.Normalize();
    // E.g. center (50,20), start (70,20): start becomes (50,20), then (50,15), so the point lands
    // at (50, 20 - From).
    if (side == PathFinderMoveType.Left && direction.x > 0)
    {
      start.x = goal.Center.x;
      if (start.y == goal.Center.y)
      {
        start.y -= 5;
      }
      direction = start - goal.Center;
      direction.Normalize();
    }
    if (side == PathFinderMoveType.Right && direction.x < 0)
    {
      start.x = goal.Center.x;
      if (start.y == goal.Center.y)
      {
        start.y += 5;
      }
      direction = start - goal.Center;
      direction.Normalize();
    }
    // Example: center (50,20), From 10 and direction (0.6,0.8) give (56,28).
    Vector2Int pos = Vector2Int.FloorToInt((Vector2) goal.Center + direction * goal.From);
    // A point on or within radius of a border is replaced by all crossings of the goal circle with
    // the four inner border lines.
    if (pos.x <= radius || pos.x >= width - radius ||
        pos.y <= radius || pos.y >= height - radius)
    {
      List<Vector2Int> result = new List<Vector2Int>();
      result.AddRange(IntersectX(goal, radius));
      result.AddRange(IntersectX(goal, width - radius));
      result.AddRange(IntersectY(goal, radius));
      result.AddRange(IntersectY(goal, height - radius));
      return result;
    }
    return new List<Vector2Int> { pos };
  }

  private List<Vector2Int> IntersectX(Goal g, int x)
  {
    List<Vector2Int> result = new List<Vector2Int>();
    int xDiff = Mathf.Abs(g.Center.x - x);
    if (xDiff > g.From)
    {
      return result;
    }
    // E.g. center (50,20), From 10, x 44: xDiff 6, yDiff 8, giving (44,28) and (44,12); only y
    // strictly between radius and height - radius is kept, and a tangent line yields the same
    // point twice.
    int yDiff = Mathf.FloorToInt(Mathf.Sqrt(g.From * g.From - xDiff * xDiff));
    int y1 = g.Center.y + yDiff;
    int y2 = g.Center.y - yDiff;
    if (y1 > radius && y1 < height - radius)
    {
      result.Add(new Vector2Int(x, y1));
    }
    if (y2 > radius && y2 < height - radius)
    {
      result.Add(new Vector2Int(x, y2));
    }
    return result;
  }

  private List<Vector2Int> IntersectY(Goal g, int y)
  {
    List<Vector2Int> result = new List<Vector2Int>();
    int yDiff = Mathf.Abs(g.Center.y - y);
    if (yDiff > g.From)
    {
      return result;
    }
    int xDiff = Mathf.FloorToInt(Mathf.Sqrt(g.From * g.From - yDiff * yDiff));
    int x1 = g.Center.x + xDiff;
    int x2 = g.Center.x - xDiff;
    if (x1 > radius && x1 < width - radius)
    {
      result.Add(new Vector2Int(x1, y));
    }
    if (x2 > radius && x2 < width - radius)
    {
      result.Add(new Vector2Int(x2, y));
    }
    return result;
  }
}
