/*
 * Supplies the extra stat, experience, relative and limit values and the property config for a
 * difficulty level. Normal adds nothing and keeps the given property, Hard reads the Hard fields,
 * and every other difficulty falls to the Unfair fields.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DifficultyConfig", menuName = "DataConfig/DifficultyConfig")]
public class DifficultySetting : ScriptableObject
{
    public List<int> StatHardAdd;
    public List<int> StatUnfairAdd;
    public List<int> ExpHardAdd;
    public List<int> ExpUnfairAdd;
    public List<int> RelativeHardAdd;
    public List<int> RelativeUnfairAdd;

    public int LimitHardAdd;
    public int LimitUnfairAdd;

    public PropertyConfig HardProperty;
    public PropertyConfig UnfairProperty;

    /// <summary>
    /// teamStatLevel is used directly as a list index, so each Hard and Unfair list needs an entry
    /// for every level passed in. Normal never reads these lists.
    /// </summary>
    public int GetStat(GameDifficulty diff, int teamStatLevel)
    {
        return diff switch
        {
            GameDifficulty.Normal => 0,
            GameDifficulty.Hard => StatHardAdd[teamStatLevel],
            _ => StatUnfairAdd[teamStatLevel],
        };
    }
    public int GetExp(GameDifficulty diff, int teamStatLevel)
    {
        return diff switch
        {
            GameDifficulty.Normal => 0,
            GameDifficulty.Hard => ExpHardAdd[teamStatLevel],
            _ => ExpUnfairAdd[teamStatLevel],
        };
    }
    public int GetRelative(GameDifficulty diff, int teamStatLevel)
    {
        return diff switch
        {
            GameDifficulty.Normal => 0,
            GameDifficulty.Hard => RelativeHardAdd[teamStatLevel],
            _ => RelativeUnfairAdd[teamStatLevel],
        };
    }
    public int GetLimit(GameDifficulty diff)
    {
        return diff switch
        {
            GameDifficulty.Normal => 0,
            GameDifficulty.Hard => LimitHardAdd,
            _ => LimitUnfairAdd,
        };
    }
    /// <summary>
    /// On Hard or Unfair, the base property is replaced outright by the asset's own property config
    /// rather than merged with it.
    /// </summary>
    public PropertyConfig GetProperty(GameDifficulty diff, PropertyConfig baseProp)
    {
        return diff switch
        {
            GameDifficulty.Normal => baseProp,
            GameDifficulty.Hard => HardProperty,
            _ => UnfairProperty,
        };
    }

}
