/*
 * Configures a fireball that spawns at the target's position, not at the caster. Apply builds a
 * Fireball carrying the MagicEffect, adds it to the Game and queues a spawn event there. CanUseTo
 * limits targets to within Range by squared distance.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Fireball", menuName = "Config/FireballEffect")]
public class FireballEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public int Range;
    public int DamagedRange;
    public MagicEffect Magic;

    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        Targetable target = Target.Target;
        var entity = new Fireball(user.Target, Target, Magic) { Position = target.Position};

        Game game = user.Target.Game;
        game.AddEntity(entity);
        game.AddEvent(new SpawnEvent(entity.Name, game.Frame, target.Position));
    }
    
    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return base.CanUseTo(user, target) && Vector2IntExt.DistanceSq(user.Position, target.Position) <= Range * Range;
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        // A new list is built on each call, and it holds only the Magic effect.
        return new List<ActionEffect>(){ (ActionEffect)Magic };
    }
}
