/*
 * Base for places with several seats. Used holds the seat indices that are taken, and IsFull
 * compares its count with PlayerPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseMultiUsePlace : HousePlace
{
    List<int> Used = new List<int>();
    public List<Transform> PlayerPos;

    public bool IsFull => PlayerPos.Count == Used.Count;

    public int Alloc()
    {
        // Returns -1 when every seat is taken.
        if (IsFull)
        {
            return -1;
        }
        int r;
        // Rerolls until an unused index appears; this ends because IsFull was false, so a free
        // seat exists.
        do
        {
            r = Random.Range(0, PlayerPos.Count);
        }
        while (Used.Contains(r));
        Used.Add(r);
        return r;
    }

    public void Free(int x)
    {
        // Freeing an index that is not held changes nothing.
        Used.Remove(x);
    }
}
