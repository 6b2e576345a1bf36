/*
 * A property that lowers the tank multiplier by 5 without checking any condition.
 */
using System;

[Serializable]
public class AthleteIronBodyProperty : AthleteProperty
{
    public override int ID => 27;

    public override StatBuff GetBuff(PropertyCheckData data)
    {
        return new StatBuff { TankMult = -5 };
    }
}
