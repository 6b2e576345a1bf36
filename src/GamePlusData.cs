/*
 * Maps each PatchIntensity level to fixed magnitudes for attack, defence, HP, skill cooldown and
 * attack speed, and holds the settings for a game setup as a serializable Savable. Each mapping
 * rises from Weak to Normal to Strong and returns 0 for any other value. GameData.CreateNewGame
 * stores the GamePlusData and reads its PlayerCount. Warning 0649 is turned off because these
 * fields are never assigned in code.
 */
#pragma warning disable 0649

using System;

public static class PatchIntensityExt
{
    /// <summary>
    /// Weak gives 80, Normal 100 and Strong 130. The other mappings follow the same three-step
    /// pattern with their own numbers.
    /// </summary>
    public static int AttackIntensity(this PatchIntensity intensity)
    {
        switch (intensity)
        {
            case PatchIntensity.Weak:
                return 80;
            case PatchIntensity.Normal:
                return 100;
            case PatchIntensity.Strong:
                return 130;
            default:
                // Any value outside the three listed levels returns 0 in every mapping here.
                return 0;
        }
    }

    public static int DefenceIntensity(this PatchIntensity intensity)
    {
        switch (intensity)
        {
            case PatchIntensity.Weak:
                return 8;
            case PatchIntensity.Normal:
                return 11;
            case PatchIntensity.Strong:
                return 16;
            default:
                return 0;
        }
    }

    public static int HpIntensity(this PatchIntensity intensity)
    {
        switch (intensity)
        {
            case PatchIntensity.Weak:
                return 300;
            case PatchIntensity.Normal:
                return 400;
            case PatchIntensity.Strong:
                return 550;
            default:
                return 0;
        }
    }

    public static int SkillCoolIntensity(this PatchIntensity intensity)
    {
        switch (intensity)
        {
            case PatchIntensity.Weak:
                return 12;
            case PatchIntensity.Normal:
                return 15;
            case PatchIntensity.Strong:
                return 18;
            default:
                return 0;
        }
    }

    public static int AttackSpeedIntensity(this PatchIntensity intensity)
    {
        switch (intensity)
        {
            case PatchIntensity.Weak:
                return 4;
            case PatchIntensity.Normal:
                return 6;
            case PatchIntensity.Strong:
                return 9;
            default:
                return 0;
        }
    }
}

/// <summary>
/// Marked Serializable so the store's BinaryFormatter can write it inside the save data.
/// </summary>
[Serializable]
public class GamePlusData : Savable
{
    public GameDifficulty Difficulty;
    /// <summary>
    /// Replaces the default of 2 players in CreateNewGame, which derives the starting Patch from
    /// it.
    /// </summary>
    public int PlayerCount;
    public PatchTerm Term;
    public PatchIntensity Intensity;
    public ChampionPatchType Champion;
    public int BanpickTime;
}
