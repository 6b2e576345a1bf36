/*
 * Configures a guided projectile. Apply picks the target according to RangeType, and Spawn creates
 * a Guided entity at the caster's position shifted by Offset. Spawn then adds the entity to the
 * Game and queues a spawn event at that point. CanUseTo measures Range from the caster, not from
 * the offset spawn point. Range, a circle shape and OnHit are exposed through the IRange and
 * IOnHit members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Guided", menuName = "Config/GuidedEffect")]
public class GuidedEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public string Name;
    public string HitEffect;
    public int Range;
    public int Speed;
    public bool ByPos;
    public Vector2Int Offset;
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

                // Random mode ignores the passed Target and draws from the live Targetables that
                // pass CanUseTo; if none qualify, nothing spawns.
                var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && CanUseTo(user, new ActionTarget(c))).ToList();
                if (targets.Count == 0) return;
                var randomTarget = targets[user.Target.Game.Random.Range(0, targets.Count - 1)];
                Spawn(user, new ActionTarget(randomTarget));
                break;
            }
        }
    }

    private void Spawn(ActionTarget user, ActionTarget target)
    {
        // ByPos and the chosen target are passed straight to the Guided constructor.
        var guided = new Guided(Name, HitEffect, Speed, user.Position + Offset, user.Target, target, OnHit, ByPos);
        var game = user.Target.Game;
        game.AddEntity(guided);
        game.AddEvent(new SpawnEvent(guided.Name, game.Frame, user.Position + Offset));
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
