/*
 * Team enums and events: side, power tier, roster belonging, athlete swap, contract and league
 * result, plus a serializable Strategy that combines ultimate timing, ultimate combo and ally
 * distance.
 */
using System;
using UnityEngine;

public enum TeamType
{
    Blue,
    Red
}

public enum TeamPower
{
    Weak,
    Middle,
    /// <summary>
    /// Strong is 3, so value 2 is unused; don't treat TeamPower values as a contiguous 0-based
    /// index.
    /// </summary>
    Strong = 3,
}

public enum AthleteBelong
{
    FirstTeam,
    Academy
}

public struct ChangeAthleteEvent
{
    public int InID;
}

public struct ContractEvent
{
    public int ID;
    public int Year;
}

public struct LeagueResultEvent
{
    public int Level;
    public int Rank;
    public int WinGame;
    public int LoseGame;
}

[Serializable]
public struct Strategy
{
    public StrategyUltTiming Timing;
    public StrategyUltCombo Combo;
    public StrategyAllyDistance Distance;
}

public enum StrategyUltTiming
{
    None,
    Early,
    Late
}

public enum StrategyUltCombo
{
    None,
    Same,
    Separate
}

public enum StrategyAllyDistance
{
    None,
    Near,
    Far,
}
