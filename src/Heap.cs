/*
 * Stores key-value entries in a list used as a heap: Add appends and calls AdjustBack, while Pop
 * returns the root after moving the last entry into its place and calling AdjustFront.
 */
using System;
using System.Collections.Generic;

public partial class Heap<K, T> where K : IComparable<K>
{
    public int Count { get { return Data.Count; } }

    public void Add(K key, T value)
    {
        Data.Add(new HeapData<K, T>() { key = key, data = value });

        AdjustBack();
    }

    public HeapData<K, T> Peek()
    {
        return Data[0];
    }

    public HeapData<K, T> Pop()
    {
        var result = Data[0];
        Data[0] = Data[Data.Count - 1];
        Data.RemoveAt(Data.Count - 1);

        AdjustFront();

        return result;
    }

    readonly List<HeapData<K, T>> Data = new List<HeapData<K, T>>();
}
