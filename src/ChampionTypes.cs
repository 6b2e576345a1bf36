using System;
using UnityEngine;

public enum ChampionAttackType
{
    None,
    Melee,
    Remote,
    Range,
}

/// <summary>
/// Records one champion's use, whether it won, and its kills, deaths and assists in that game.
/// </summary>
public struct ChampUseEvent
{
    public bool IsWin;
    public string Name;
    public int Kill;
    public int Death;
    public int Assist;
}

/// <summary>
/// How champion balance patches are picked.
/// </summary>
public enum ChampionPatchType
{
    Classic,
    Random,
    RandomEvenly,
    Total,
}

public enum PatchIntensity
{
    Weak,
    Normal,
    Strong,
}

public enum PatchTerm
{
    Rarely,
    Normal,
    Often,
}

/// <summary>
/// Tally of how often a champion was used.
/// </summary>
internal struct ChampUseInfo
{
    public string Name;
    public int Count;
}
