/*
 * Grants timed OnHitState buffs to one chosen entity, or to every live entity that passes
 * CanUseTo, with optional casting and per-target visual events. An attack or magic effect with
 * Flashed set reads these states from its user and reapplies their Effects on each direct hit.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OnHit", menuName = "AddStatConfig/OnHitEffect")]
public class OnHitEffect : ActionEffect
{
    public int Duration;
    public List<ActionEffect> Effects;
    public string IconType;
    public string CastingEffect;
    public string UsingEffect;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Game game = user.Target.Game;
        // The casting visual fires once per Apply, even if no target qualifies.
        if(CastingEffect != "")
        {
            game.AddEvent(new EffectEvent(user.Target.Name, game.Frame, CastingEffect, -1, Vector2Int.zero));
        }
        if (RangeType == ActionRangeType.Self) {
            Use(user, TargetType == ActionTargetType.Self ? user.Target : target.Target);
        }
        else
        {
            foreach (var t in user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead))
                if (CanUseTo(user, new ActionTarget(t)))
                    Use(user, t);
        }
    }

    void Use(ActionTarget user, Targetable target)
    {
        // Dead targets get no state. This matters in the Self branch, where the chosen target is
        // not filtered beforehand.
        if (target.IsDead)
            return;
        target.Interact(user.Target);
        Game game = user.Target.Game;
        target.AddState(new OnHitState(game, Duration, Effects, IconType));
        if (UsingEffect != "")
        {
            TargetEffectEvent t = new TargetEffectEvent(user.Target.Name, game.Frame, UsingEffect, -1, target.Name, Vector2Int.zero);
            t.IsSeparate = true;
            game.AddEvent(t);
        }
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
