/*
 * Champion category enum, and an event pairing one category with a win flag.
 */
using System;

[Serializable]
public enum ChampionCategory
{
    Total,
    Melee,
    Ranger,
    Magic,
    Priest,
    Assassin,
}

public struct CategoryUseEvent
{
    public bool IsWin;
    public ChampionCategory Category;
}
