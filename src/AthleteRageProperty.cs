/*
 * An in-game property that adds attack once HP is at or below 95% of max, one point for each 5%
 * missing.
 */
using System;
using UnityEngine;

[Serializable]
public class AthleteRageProperty : AthleteProperty
{
    public override int ID => 29;

    public override bool InGameProperty => true;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return data.IsInGame && (data.Hp * 100 <= data.MaxHp * 95);
    }

    public override int GetAttack(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return 0;
        // Example: Hp 40 of 100 gives (100 - 40) / 5 = 12; the Max keeps a zero MaxHp from
        // dividing by zero.
        return (100 - (data.Hp * 100) / Mathf.Max(data.MaxHp, 1)) / 5;
    }
}
