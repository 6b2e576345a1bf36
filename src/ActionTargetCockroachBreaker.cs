/*
 * Targeting rule that takes the nearest candidate and retreats at low health.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionTargetCockroachBreaker : ActionTargetBreaker
{
	public ActionTargetCockroachBreaker(IRandomInterface rnd) : base(ActionTargetPolicy.Nearest, rnd, 9999) { }

	public override bool RunAway(Actionable self)
	{
		// Integer form of Hp/MaxHp <= 0.3; with MaxHp 100, Hp 30 retreats but Hp 31 does not.
		return self.Hp * 10 <= self.MaxHp * 3;
	}

	public override Targetable GetTarget(Actionable self, List<Targetable> candidates)
	{
		return this.GetByNearest(self, candidates);
	}
}
