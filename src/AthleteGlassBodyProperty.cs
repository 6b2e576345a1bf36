/*
 * A property that adds 5 to the tank multiplier without checking any condition.
 */
using System;

[Serializable]
public class AthleteGlassBodyProperty : AthleteProperty
{
    public override int ID => 28;

    public override StatBuff GetBuff(PropertyCheckData data)
    {
        return new StatBuff { TankMult = 5 };
    }
}
