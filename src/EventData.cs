/*
 * Keeps named integer counters for the save file in a dictionary. A key that was never written
 * reads as 0, so callers can Add to or read any key without creating it first.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EventData : Savable
{
    private readonly Dictionary<string, int> IntValue = new Dictionary<string, int>();

    public void Add(string key, int delta)
    {
        if (IntValue.ContainsKey(key))
            IntValue[key] += delta;
        else
            IntValue.Add(key, delta);
    }

    /// <summary>
    /// Overwrites the value instead of adding to it, creating the key if needed.
    /// </summary>
    public void Update(string key, int value)
    {
        if (IntValue.ContainsKey(key))
            IntValue[key] = value;
        else
            IntValue.Add(key, value);
    }

    public int GetInt(string key)
    {
        if (IntValue.ContainsKey(key))
            return IntValue[key];
        else
            return 0;
    }
}
