/*
 * An athlete property giving +5 attack and +5 defence only while the athlete plays on the blue
 * team, and nothing otherwise.
 */
using System;

[Serializable]
public class AthleteBlueProperty : AthleteProperty
{
    public override int ID => 36;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return data.Team == TeamType.Blue;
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
