/*
 * Configures a boomerang throw. Apply computes the point where the boomerang turns back and
 * creates a Boomerang entity at the caster. It adds the entity to the Game and queues cast and
 * spawn events aimed at that point. CanUseTo limits targets by squared distance against Range.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Boomerang", menuName = "ProjectileConfig/BoomerangEffect")]
public class BoomerangEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public string Name;
    public int Range;
    public int AttackRange;
    public int Speed;
    public int StopTime;
    public List<ActionEffect> OnHit;
    public bool IsCircleMove;
    public bool UseAttackRange;
    public int DamageRange;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        Vector2Int targetPos = Target.Position;
        Vector2 direction = (Vector2)(targetPos - user.Position);
        direction.Normalize();
        // The turn point overshoots the target by AttackRange along the unit direction and is
        // floored to the grid; e.g. caster (0,0), target (3,4) and AttackRange 5 give direction
        // (0.6,0.8) and point (6,8).
        Vector2Int returnPoint = Vector2Int.FloorToInt((Vector2)targetPos + direction * AttackRange);
        // When UseAttackRange is off, the overshoot is discarded and the boomerang turns at the
        // target itself.
        if (!UseAttackRange)
        {
            returnPoint = targetPos;
        }
        
        var entity = new Boomerang(Name, Speed
            , user.Target, returnPoint, OnHit, IsCircleMove, StopTime, DamageRange) { Position = user.Position};

        Game game = user.Target.Game;
        game.AddEntity(entity);
        game.AddEvent(new CastEvent(user.Target.Name, game.Frame, entity.Name, returnPoint));
        game.AddEvent(new SpawnEvent(entity.Name, game.Frame, user.Position));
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
