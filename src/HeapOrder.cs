/*
 * Keeps the min-heap order in Data. AdjustBack moves the last element up, and AdjustFront moves
 * the element at index 0 down. Children of i sit at 2i+1 and 2i+2.
 */
using System;

/// <summary>
/// Min-heap order on key: the smallest key sits at index 0.
/// </summary>
public partial class Heap<K, T> where K : IComparable<K>
{
    private void AdjustBack()
    {
        var i = Data.Count - 1;
        while (i > 0)
        {
            var parent = (i - 1) / 2;
            // Equal keys stop the climb, so a new item never passes a parent with the same key.
            if (Data[parent].key.CompareTo(Data[i].key) <= 0) break;
            Swap(i, parent);
            i = parent;
        }
    }

    private void AdjustFront()
    {
        var i = 0;
        while (true)
        {
            var least = i;
            var l = i * 2 + 1;
            var r = l + 1;
            // A right child wins only if its key is strictly smaller, so ties go left. E.g. keys
            // 5, 3, 3 swap index 0 with 1.
            if (l < Data.Count && Data[l].key.CompareTo(Data[least].key) < 0) least = l;
            if (r < Data.Count && Data[r].key.CompareTo(Data[least].key) < 0) least = r;
            if (least == i) break;
            Swap(i, least);
            i = least;
        }
    }

    private void Swap(int a, int b)
    {
        (Data[a], Data[b]) = (Data[b], Data[a]);
    }
}
