using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tile path finder's callback type, kept for PathJob and PathJobResult; paths are found by
/// PathFinderInt.
/// </summary>
public class TilePathFinder
{
    public delegate void OnComplete(List<Vector2> path);
}
