/*
 * Spawns an EffectField entity at the aimed position, owned by the casting champion and carrying
 * enter, periodic and end effect lists, then announces it with a SpawnEvent. Targets are accepted
 * only within a circular Range of the user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FieldEffect", menuName = "Config/FieldEffect")]
public class FieldEffect : ActionEffect, IOnHit, IActionEffectOption, IRange
{
    public string Name;
    public int Duration;
    public int Period;
    public int AfterDead;
    public int Range;
    public bool UseSelfPos;
    public List<ActionEffect> EnterEffects;
    public List<ActionEffect> Effects;
    public List<ActionEffect> EndEffects;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        EffectField field = new EffectField(Name, Duration, Period, AfterDead, UseSelfPos, target.Position, user.Target as Champion, Effects, EnterEffects, EndEffects);
        Game game = user.Target.Game;
        game.AddEntity(field);
        game.AddEvent(new SpawnEvent(field.Name, game.Frame, target.Position));
    }

    public int GetEffectRange()
    {
        return Range;
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return base.CanUseTo(user, target) && IRangeExt.IsInRange(this, user.Position, target.Target.Position);
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        // Builds a new list in the order Effects, EnterEffects, EndEffects, so callers can change
        // it without touching the configured lists.
        List<ActionEffect> effects = new List<ActionEffect>(Effects);
        effects.AddRange(EnterEffects);
        effects.AddRange(EndEffects);
        return effects;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }
}
