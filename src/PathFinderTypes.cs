/*
 * Data types for the tile path finder: a goal cell with an origin index, a key and value pair for
 * a heap, a path request with its completion callback, its result, and a map reset carrying mesh
 * vertices and triangles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct Goal
{
    public Vector2Int Center;
    public int From;
}

/// <summary>
/// K must implement IComparable&lt;K&gt; so a heap can order entries by key.
/// </summary>
public struct HeapData<K, T> where K : IComparable<K>
{
    public K key;
    public T data;
}

public enum PathFinderMoveType
{
    None,
    Left,
    Right
}

internal struct PathJob
{
    public string Map;
    public Vector2 Start;
    public Vector2 End;
    public TilePathFinder.OnComplete OnComplete;
}

internal struct PathJobResult
{
    public List<Vector2> Path;
    public TilePathFinder.OnComplete OnComplete;
}

internal struct ResetJob
{
    public string Map;
    public Vector3[] Vertices;
    public int[] Triangles;
}
