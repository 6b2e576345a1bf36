/*
 * Configures an arrow projectile. Apply picks a destination according to RangeType, and SpawnArrow
 * builds an Arrow entity at the caster's position. SpawnArrow then adds the arrow to the Game and
 * queues a cast event and a spawn event for the same frame. CanUseTo adds a squared-distance range
 * test to the base check, and the Random case reuses it to filter candidates. Range, a circle
 * shape and the OnHit list are exposed through the IRange and IOnHit members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "Arrow", menuName = "Config/ArrowEffect")]
public class ArrowEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public string Name;
    public string HitEffect;
    public int Range;
    public int Speed;
    public List<ActionEffect> OnHit;
    public bool Penetrate;
    
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        // Arrow 객체 생성

        switch (RangeType)
        {
            case ActionRangeType.Nearest:
            {
                SpawnArrow(user.Target, Target.Target.Position);
                break;
            }
            case ActionRangeType.Random:
            {

                // Candidates are the live, not-dead Targetables that pass this effect's own
                // CanUseTo, so the range limit applies here too; with no candidate no arrow is
                // spawned.
                var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && CanUseTo(user, new ActionTarget(c))).ToList();
                if (targets.Count == 0) return;
                var randomTarget = targets[user.Target.Game.Random.Range(0, targets.Count - 1)];
                SpawnArrow(user.Target, randomTarget.Position);
                break;
            }
        }
    }

    void SpawnArrow(Targetable user, Vector2Int to)
    {
        var entity = new Arrow(Name, HitEffect, user, to, Penetrate, OnHit) { Position = user.Position, Speed = Speed };

        Game game = user.Game;
        game.AddEntity(entity);
        game.AddEvent(new CastEvent(user.Name, game.Frame, entity.Name, to));
        game.AddEvent(new SpawnEvent(entity.Name, game.Frame, user.Position));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Squared distance is compared with Range*Range to avoid a square root; e.g. Range 5
        // allows a DistanceSq of up to 25.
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
