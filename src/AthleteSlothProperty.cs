/*
 * Takes 5 attack speed away only in game and only while HP is exactly full; out of game the bonus
 * is zero and only the ID is recorded.
 */
using System;
using UnityEngine;

[Serializable]
public class AthleteSlothProperty : AthleteProperty
{
    public override int ID => 30;

    public override bool InGameProperty => true;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return data.IsInGame && data.Hp == data.MaxHp;
    }

    public override StatBuff GetBuff(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return new StatBuff();
        return new StatBuff { AttackSpeed = -5 };
    }
}
