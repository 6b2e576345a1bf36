/*
 * Targeting rule that always takes the nearest candidate and asks to run away once the actor has
 * no allies left.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionTargetChickenBreaker : ActionTargetBreaker
{
	public ActionTargetChickenBreaker(IRandomInterface rnd) : base(ActionTargetPolicy.Nearest, rnd, 9999) { }

	public override bool RunAway(Actionable self)
	{
		return self.Allies.Count == 0;
	}

	public override Targetable GetTarget(Actionable self, List<Targetable> candidates)
	{
		return this.GetByNearest(self, candidates);
	}
}
