/*
 * An athlete property giving +5 attack and +5 defence only while the athlete plays on the red
 * team, and nothing otherwise.
 */
using System;

[Serializable]
public class AthleteRedProperty : AthleteProperty
{
    public override int ID => 37;

    public override bool IsApplyed(PropertyCheckData data)
    {
        return data.Team == TeamType.Red;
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
