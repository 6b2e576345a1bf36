/*
 * An effect that deletes enemy projectiles. Apply removes each live Projectile whose attacker is
 * on another team and whose position lies within this effect's Range and Shape around the caster.
 * CanUseTo accepts any target, and EffectScore is fixed at 2.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ProjectileGuard", menuName = "EffectConfig/ProjectileGuardEffect")]
public class ProjectileGuardEffect : ActionEffect, IRange, IActionEffectOption
{
    public int Range;
    public RangeShape Shape;
    
    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return Shape;
    }
    
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        var projectiles = user.Target.Game.GetAllLiveEntity<Projectile>(
            p => p.Attacker.Team != user.Target.Team && IRangeExt.IsInRange(this, user.Position, p.Position));
        foreach (var projectile in projectiles)
        {
            user.Target.Game.RemoveEntity(projectile);
        }
    }
    
    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // DamageInstance가 대상을 벗어나는 경우. 이 부분은 고려 안 하기로
        return true;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
