/*
 * A target property whose enemy breaker uses the MinTank policy with the given random source and a
 * fixed 9999 argument.
 */
using System;
using UnityEngine;

[Serializable]
public class AthleteMinDealProperty : AthleteTargetProperty
{
    public override int ID => 33;

    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetBreaker(ActionTargetPolicy.MinTank, rnd, 9999);
    }
}
