/*
 * Locks the user and target into a pair of SuppressionStates for Duration. The user's state
 * carries the periodic Effects, EndEffects and visual type with the flag set to true. The target's
 * mirror state has empty lists, an empty type and the flag false. A TargetEffectEvent naming both
 * entities is emitted when EffectType is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Suppression", menuName = "Config/SuppressionEffect")]
public class SuppressionEffect : ActionEffect, IOnHit, IActionEffectOption, IRange
{
    public int Range;
    public int Duration;
    public int Period;
    public string EffectType;
    public Vector2Int Offset;

    public List<ActionEffect> Effects;
    public List<ActionEffect> EndEffects;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Game game = user.Target.Game;
        user.Target.AddState(new SuppressionState(user.Target, target.Target, Duration, Period, Effects, EndEffects, EffectType, true));
        target.Target.AddState(new SuppressionState(target.Target, user.Target, Duration, Period, new List<ActionEffect>(), new List<ActionEffect>(), "", false));
        if (EffectType != "")
        {
            game.AddEvent(new TargetEffectEvent(user.Target.Name, game.Frame, EffectType, Duration, target.Target.Name, Offset));
        }
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        // Only the periodic Effects are exposed; EndEffects are not included.
        return Effects;
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return base.CanUseTo(user, target) && IRangeExt.IsInRange(this, user.Position, target.Position);
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    public int GetEffectRange()
    {
        return Range;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
