/*
 * Stair end points in the parent's space: child offset plus stair position, floored. For example,
 * (3.6,-1.2) plus (50,0) gives (53,-2).
 */
using UnityEngine;

public class HouseStair : HousePlace
{
    public Transform Up;
    public Transform Down1;
    public Transform Down2;

    public Vector2Int UpPos => GetPos(Up);
    public Vector2Int Down1Pos => GetPos(Down1);
    public Vector2Int Down2Pos => GetPos(Down2);

    Vector2Int GetPos(Transform t)
    {
        return Vector2Int.FloorToInt(t.localPosition + transform.localPosition);
    }
}
