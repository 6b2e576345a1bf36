/*
 * Draws random numbers between Min and Max. Unity's float Range includes Max and its int Range
 * excludes it, so Min 1 and Max 5 give 1 to 4.
 */
using UnityEngine;

[System.Serializable]
public class RangeInfo
{
    public int Min;
    public int Max;

    public float RandomFloat()
    {
        return Random.Range((float)Min, (float)Max);
    }

    public float RandomFloat(IRandomInterface rand)
    {
        return rand.Range((float)Min, (float)Max);
    }

    public int RandomInt(IRandomInterface rand)
    {
        return rand.Range(Min, Max);
    }

    public int RandomInt()
    {
        return Random.Range(Min, Max);
    }
}
