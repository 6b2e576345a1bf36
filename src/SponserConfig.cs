/*
 * Holds sponsor entries with logos and item lists, plus reward ranges at three levels. It draws
 * random keys and reward values from them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class SponserItem 
{
    public int Type;
    public int ID;
}

[System.Serializable]
public class SponserConfigData
{
    public string Key;
    public Sprite Logo;
    public List<SponserItem> Items;
}

[System.Serializable]
public class SponserConditionConfigData
{
    public string Key;
    public RangeInfo Hard;
    public RangeInfo Normal;
    public RangeInfo Easy;

    /// <summary>
    /// Level 2 reads Hard, 1 reads Normal, and any other value, including 0 or negatives, reads
    /// Easy; GetInt below uses the same mapping.
    /// </summary>
    public float GetFloat(int level)
    {
        if (level == 2)
            return Hard.RandomFloat();
        else if (level == 1)
            return Normal.RandomFloat();
        else
            return Easy.RandomFloat();
    }

    public int GetInt(int level)
    {
        if (level == 2)
            return Hard.RandomInt();
        else if (level == 1)
            return Normal.RandomInt();
        else
            return Easy.RandomInt();
    }
}

[CreateAssetMenu(fileName = "SponserConfig", menuName = "Config/SponserConfig")]
public class SponserConfig : ScriptableObject
{
    public List<SponserConfigData> Data;
    public List<SponserConditionConfigData> RewardData;

    public Sprite GetLogo(string key)
    {
        var data = Data.Find(s => s.Key == key);
        // Returns null when no entry has the key.
        if (data == null)
            return null;
        else
            return data.Logo;
    }

    public string GetRandomKey()
    {
        // Each call draws from all of Data, so repeated calls can return the same key.
        return Data.RandomSelect(new UnityRandom()).Key;
    }

    public List<string> GetRandomKeys(int count)
    {
        var selected = new HashSet<string>();
        // Keeps drawing until count distinct keys are found; count is capped at the number of
        // distinct keys in Data.
        count = Mathf.Min(count, Data.Select(d => d.Key).Distinct().Count());
        // The set ignores duplicates, and an empty Data makes count 0 and skips the loop.
        while (selected.Count < count)
        {
            selected.Add(GetRandomKey());
        }
        return selected.ToList();
    }
}
