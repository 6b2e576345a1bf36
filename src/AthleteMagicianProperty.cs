/*
 * An athlete property adding 5 skill speed when the picked champion's configured category is
 * Magic; an unknown champion yields null and counts as not applied.
 */
using System;
using UnityEngine;

[Serializable]
public class AthleteMagicianProperty : AthleteProperty
{
    public override int ID => 35;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return Store.Global.Config.Game.GetChampion(data.Champ)?.Category == ChampionCategory.Magic;
    }

    public override StatBuff GetBuff(PropertyCheckData data)
    {
        if (!IsApplyed(data)) return new StatBuff();
        return new StatBuff { SkillSpeed = 5 };
    }
}
