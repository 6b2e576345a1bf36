using System;

/// <summary> 試合結果 </summary>
[Serializable]
public class MatchResult : IComparable, ICloneable
{
    public string Name;
    public int ID;
    public int Win;
    public int Lose;
    public int WinSet;
    public int LoseSet;
    public int Kill;
    public int Death;

    /// <summary>
    /// ID is copied too, so a clone compares the same as the original on the final tie-break.
    /// </summary>
    public object Clone()
    {
        return new MatchResult {
            Name = Name,
            ID = ID,
            Win = Win,
            Lose = Lose,
            WinSet = WinSet,
            LoseSet = LoseSet,
            Kill = Kill,
            Death = Death,
        };
    }

    /// <summary>
    /// Ordered by wins, then set difference, then kill minus death, then total kills; a lower ID
    /// ranks higher when all else ties.
    /// </summary>
    public int CompareTo(object obj)
    {
        if(!(obj is MatchResult m))
            throw new System.InvalidOperationException();
        if (Win < m.Win)
            return -1;
        if (Win > m.Win)
            return 1;
        if (WinSet - LoseSet < m.WinSet - m.LoseSet)
            return -1;
        if (WinSet - LoseSet > m.WinSet - m.LoseSet)
            return 1;
        if (Kill - Death < m.Kill - m.Death)
            return -1;
        if (Kill - Death > m.Kill - m.Death)
            return 1;
        if (Kill < m.Kill)
            return -1;
        if (Kill > m.Kill)
            return 1;
        // Returns 0 only for equal IDs, such as an entry compared with itself or its clone, so it
        // does not count as above itself in rank counts.
        if (ID == m.ID)
            return 0;
        if (ID < m.ID)
            return 1;
        return -1;
    }
}
