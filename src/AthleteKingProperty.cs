/*
 * Grants +5 attack and +5 defence only when the match needs exactly 3 wins; GameCollectData passes
 * NeedWin 2, so its stats leave this bonus out.
 */
using System;

[Serializable]
public class AthleteKingProperty : AthleteProperty
{
    public override int ID => 32;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return data.NeedWin == 3;
    }

    public override int GetAttack(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return 0;
        return 5;
    }

    public override int GetDefence(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return 0;
        return 5;
    }
}
