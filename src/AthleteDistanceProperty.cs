/*
 * An athlete property adding 5 attack speed when the picked champion's configured category is
 * Ranger; an unknown champion yields null and counts as not applied.
 */
using System;
using UnityEngine;

[Serializable]
public class AthleteDistanceProperty : AthleteProperty
{
    public override int ID => 34;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return Store.Global.Config.Game.GetChampion(data.Champ)?.Category == ChampionCategory.Ranger;
    }

    public override StatBuff GetBuff(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return new StatBuff();
        return new StatBuff { AttackSpeed = 5 };
    }
}
