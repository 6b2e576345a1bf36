/*
 * Picks a target by a random priority per candidate name, so the actor's focus wanders between
 * candidates. Names get a priority on first sight, and every stored priority is redrawn together
 * once five seconds of frames have passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionTargetDistractionBreaker : ActionTargetBreaker
{
	public ActionTargetDistractionBreaker(IRandomInterface rnd) : base(ActionTargetPolicy.Nearest, rnd, 9999) { }

	int DistractionTime;
	Dictionary<int, int> Priority = new Dictionary<int, int>();

	void AddPriority(int x)
	{
		if (Priority.ContainsKey(x))
			return;

		Priority.Add(x, Rnd.Range(0, 100000000));
	}

	public override Targetable GetTarget(Actionable self, List<Targetable> candidates)
	{
		foreach (var c in candidates)
			AddPriority(c.Name);

		// DistractionTime starts at 0, so the first redraw comes when the frame count reaches five
		// seconds' worth.
		if (DistractionTime + self.Game.Config.Setting.FramePerSecond * 5 <= self.Game.Frame)
		{
			var newDict = new Dictionary<int, int>();
			foreach(var pair in Priority)
				newDict.Add(pair.Key, Rnd.Range(0, 100000000));

			Priority = newDict;
			DistractionTime = self.Game.Frame;
		}

		return candidates.MaxBy(c => Priority[c.Name]);
	}
}
