/*
 * Configures a lightning strike. Apply picks a target according to RangeType, and Spawn creates a
 * Lightning entity from the caster to that target. The entity carries its delay, chain settings
 * and OnHit list, and Spawn adds it to the Game with a spawn event at the caster. CanUseTo limits
 * targets to Range by squared distance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Lightning", menuName = "ProjectileConfig/LightningEffect")]
public class LightningEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public string Name;
    public string HitEffect;
    public int Range;
    public int Delay;
    public bool IsChain;
    public int ChainRange;
    public List<ActionEffect> OnHit;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        switch (RangeType)
        {
            case ActionRangeType.Nearest:
            {
                Spawn(user, Target);
                break;
            }
            case ActionRangeType.Random:
            {
                // Random mode excludes the passed Target, so the strike goes to another in-range
                // entity; if that Target is the only candidate, nothing spawns.
                var targets = user.Target.Game.GetAllLiveEntity<Targetable>(t => t != Target.Target && !t.IsDead && CanUseTo(user, new ActionTarget(t)));
                if (targets.Count == 0) return;
                
                // The pick uses the game's own Random instance rather than a separate source.
                var randomTarget = targets.RandomSelect(user.Target.Game.Random);
                Spawn(user, new ActionTarget(randomTarget));
                break;
            }
        }
    }

    void Spawn(ActionTarget user, ActionTarget target)
    {
        var lightning = new Lightning(Name, user.Target, target.Target, OnHit, user.Position, HitEffect, Delay, IsChain, ChainRange);
        var game = user.Target.Game;
        game.AddEntity(lightning);
        game.AddEvent(new SpawnEvent(lightning.Name, game.Frame, user.Position));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return base.CanUseTo(user, target) && Vector2IntExt.DistanceSq(user.Position, target.Position) <= Range * Range;
    }

    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return OnHit;
    }
}
