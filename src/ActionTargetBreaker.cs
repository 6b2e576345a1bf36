/*
 * Keeps the candidates whose Distance from self is at most Range squared, then picks one by the
 * policy's key through Min, which returns the lowest key. Negated keys turn that into a
 * highest-key pick, and any policy not listed falls back to the nearest candidate.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Chooses one target by Policy among the candidates within Range. Ties keep the earlier candidate.
/// </summary>
public class ActionTargetBreaker
{
    protected readonly ActionTargetPolicy Policy;
    protected readonly IRandomInterface Rnd;
    protected readonly int Range;

    public ActionTargetBreaker(ActionTargetPolicy policy, IRandomInterface rnd, int range)
    {
        Policy = policy;
        Rnd = rnd;
        Range = range;
    }

    public virtual bool RunAway(Actionable self)
    {
        return false;
    }

    /// <summary>
    /// Null when no candidate is within Range.
    /// </summary>
    public virtual Targetable GetTarget(Actionable self, List<Targetable> candidates)
    {
        // Distance is compared with Range times Range, so Range 3 keeps candidates whose Distance
        // is 9 or less.
        var inRange = candidates.FindAll(c => self.Distance(c) <= Range * Range);
        if (inRange.Count == 0) return null;

        switch (Policy)
        {
            // Negating turns the minimum into the maximum: Distances 4, 9, 9 give keys -4, -9, -9,
            // and the first candidate at 9 wins.
            case ActionTargetPolicy.Farthest: return Min(inRange, c => -self.Distance(c));
            case ActionTargetPolicy.Attacked: return Min(inRange, c => -c.LastActionAttackedFrame);
            // Hp minus MaxHp is most negative for the candidate missing the most Hp.
            case ActionTargetPolicy.UsedHP: return Min(inRange, c => c.Hp - c.MaxHp);
            // Missing Hp summed over the candidates within Range of each one.
            case ActionTargetPolicy.UsedHPAround: return Min(inRange, c => -inRange.FindAll(o => o.Distance(c) <= Range * Range).ConvertAll(o => o.MaxHp - o.Hp).Sum());
            case ActionTargetPolicy.Random: return inRange[Rnd.Range(0, inRange.Count)];
            case ActionTargetPolicy.LiveLong: return Min(inRange, c => -c.LiveTime);
            case ActionTargetPolicy.MinHP: return Min(inRange, c => c.Hp);
            case ActionTargetPolicy.MaxHP: return Min(inRange, c => -c.Hp);
            case ActionTargetPolicy.HPRank: return Min(inRange, c => -c.HpRank);
            case ActionTargetPolicy.AttackRank: return Min(inRange, c => -c.AttackRank);
            case ActionTargetPolicy.MinTank: return Min(inRange, c => Formula.DefencePoint(c.Hp, c.Defence));
            default: return GetByNearest(self, inRange);
        }
    }

    protected Targetable GetByNearest(Actionable self, List<Targetable> candidates)
    {
        return candidates.Count == 0 ? null : Min(candidates, c => self.Distance(c));
    }

    /// <summary>
    /// Reads candidates[0] before the loop, so the list must not be empty. The strict less-than
    /// keeps the earliest of equal keys, so keys 3, 1, 1 return the second candidate.
    /// </summary>
    private static Targetable Min(List<Targetable> candidates, System.Func<Targetable, int> key)
    {
        var best = candidates[0];
        var bestKey = key(best);
        foreach (var c in candidates)
        {
            var k = key(c);
            if (k < bestKey)
            {
                best = c;
                bestKey = k;
            }
        }

        return best;
    }
}
