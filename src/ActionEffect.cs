/*
 * Base configurable effect that actions apply to targets. Subclasses override Apply to act,
 * EffectScore to weight their usefulness and CanUseTo to filter targets. UltScore counts how many
 * live entities an effect would reach. For field, time, channel and runner effects it recurses
 * into their on-hit lists and keeps the largest count. Score adds an effect's own weight to the
 * weights of its on-hit effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionEffect : ScriptableObject {
    public ActionTargetType TargetType;
    public ActionRangeType RangeType;
    public int ApplyFrame;
    public bool MustApply;
    public bool CanIgnore;
    public bool IgnoreOnUlt;

    public virtual void Apply(ActionTarget user, ActionTarget Target) {
    }

    /// <summary>
    /// Largest UltScore among the given effects, or 0 for an empty list.
    /// </summary>
    private int MaxUltScore(List<ActionEffect> effects, Actionable user, ActionTarget target) {
        var score = 0;
        foreach (var effect in effects) {
            score = Mathf.Max(score, effect.UltScore(user, target));
        }
        return score;
    }

    /// <summary>
    /// Counts the live entities an ultimate could reach. Ignored effects and move effects score 0,
    /// and container effects defer to their nested on-hit effects.
    /// </summary>
    public int UltScore(Actionable user, ActionTarget target) {
        if (this.IgnoreOnUlt) {
            return 0;
        }

        if (this is MoveEffect) {
            return 0;
        }

        if (this is FieldEffect field) {
            return MaxUltScore(field.GetOnHitEffect(), user, target);
        }

        if (this is TimeEffect time) {
            return MaxUltScore(time.GetOnHitEffect(), user, target);
        }

        if (this is ChannelEffect channel) {
            return MaxUltScore(channel.GetOnHitEffect(), user, target);
        }

        if (this is RunnerEffect runner) {
            return MaxUltScore(runner.GetOnHitEffect(), user, target);
        }

        // Ranged effects shrink their reach by 20, so range 120 tests against 100; without IRange
        // the bound is 10000.
        var maxDist = 10000;
        if (this is IRange range) {
            maxDist = range.GetEffectRange() - 20;
        }

        var count = user.Game.GetAllLiveEntity<Targetable>(c => {
            if (c.IsDead) {
                return false;
            }

            if (this.TargetType == ActionTargetType.Self && c != user) {
                return false;
            }
            if (this.TargetType == ActionTargetType.AllyWithSelf || this.TargetType == ActionTargetType.Ally) {
                if (c.Team != user.Team || c == user) {
                    return false;
                }
            }
            if (this.TargetType == ActionTargetType.Enemy && c.Team == user.Team) {
                return false;
            }

            // Line attacks use their own shape test, aimed at the target position, instead of the
            // radius.
            if (this is AttackEffect atk && atk.RangeType == ActionRangeType.Line) {
                return atk.CanUseTo(new ActionTarget(user), new ActionTarget(c, target.Position));
            }

            // Distance is compared with the squared bound, so a bound of 100 becomes 10000.
            return c.Distance(user) <= maxDist * maxDist;
        }).Count;

        return count;
    }

    public float Score(Actionable user, ActionTarget target) {
        float score = 0.0f;

        if (this is IOnHit onHit) {
            foreach (var eff in onHit.GetOnHitEffect()) {
                score += eff.Score(user, target);
            }
        }

        score += this.EffectScore(user, target);

        return score;
    }

    protected virtual float EffectScore(Actionable user, ActionTarget target) {
        return 0.0f;
    }

    /// <summary>
    /// Self effects accept anything and Pos effects reject every entity target; other types use the
    /// team rules of CanTarget.
    /// </summary>
    public virtual bool CanUseTo(ActionTarget user, ActionTarget target) {
        if (this.TargetType == ActionTargetType.Self) {
            return true;
        }
        if (this.TargetType == ActionTargetType.Pos) {
            return false;
        }

        return this.TargetType.CanTarget(user.Target, target.Target);
    }
}
