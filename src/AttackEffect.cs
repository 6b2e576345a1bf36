/*
 * A configurable physical attack. Apply picks targets by RangeType. Use computes damage from the
 * user's Attack and may split it with a damage-sharing partner. Each portion goes through
 * ApplyDamage, which runs on-hit effects first and then applies damage, life steal and events.
 * CanUseTo supplies the range test for area targeting and uses a segment distance for Line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Attack", menuName = "Config/AttackEffect")]
public class AttackEffect : ActionEffect, IRange, IActionEffectOption
{
    public float Coef;
    public int Damage;
    public int Range;
    public int Vamp;
    public bool Flashed;
    public bool BlockSharing;
    public bool CallEvent;

    public List<ActionEffect> Effects;

    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return RangeShape.Circle;
    }

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if(RangeType == ActionRangeType.Self)
        {
            Use(user, target.Target);
        }
        else if (RangeType == ActionRangeType.HalfCircle)
        {
            // For HalfCircle, the aimed target is always hit. Other entities within Range + 10 are
            // hit only if their offset from the user has a non-negative dot product with the aim
            // direction. With aim (10,0), an entity at offset (-3,5) gives -30 and is skipped.
            // Candidates pass only base.CanUseTo, so this class's Line or Circle check is
            // bypassed.
            var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && base.CanUseTo(user, new ActionTarget(c, target.Position)) && !(Vector2IntExt.DistanceSq(user.Position, c.Position) > (Range + 10) * (Range + 10)));
            Vector2Int dif = target.Position - user.Position;
            Use(user, target.Target);
            foreach (var t in targets)
            {
                if (t != target.Target)
                {
                    Vector2Int tdif = t.Position - user.Position;
                    if(tdif.x * dif.x + tdif.y * dif.y >= 0)
                        Use(user, t);
                }
            }
            
        }
        else
        {
            foreach (var t in user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && CanUseTo(user, new ActionTarget(c, target.Position))))
                Use(user, t);
        }
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }

    protected virtual void Use(ActionTarget user, Targetable target)
    {
        target.Interact(user.Target);
        if(CallEvent)
            user.Target.CallStateAttack(target);
        Game game = user.Target.Game;
        // Example: user.Coef 1, Coef 1.5, Attack 40 and Damage 5 give 60 + 5 = 65.
        int dmg = (int)(user.Coef * Coef * user.Target.Attack) + Damage;
        // The sharing state with the highest Ratio is used. Sharing is skipped when there is none,
        // when it points back at the target, or when its partner is dead.
        DamageShareState dmgState = target.FindAllState<DamageShareState>().MaxBy(c => c.Ratio);
        if (BlockSharing || dmgState == null || dmgState.Sharing == target || dmgState.Sharing.IsDead)
            ApplyDamage(game, user, target, dmg, false);
        else
        {
            // With Ratio 0.3, 65 splits into ceil(19.5) = 20 shared and 45 kept. With Reducing
            // 0.5, the partner then takes ceil(20 * 0.5) = 10.
            int sharedDmg = Mathf.CeilToInt(dmg * dmgState.Ratio);
            dmg -= sharedDmg;
            ApplyDamage(game, user, target, dmg, false);
            ApplyDamage(game, user, dmgState.Sharing, Mathf.CeilToInt(sharedDmg * (1 - dmgState.Reducing)), true);
        }
    }

    /// <summary>
    /// Shared hits trigger nothing. Direct hits run Effects, and they also run the user's
    /// OnHitState effects, but only when Flashed is set.
    /// </summary>
    void ApplyOnHit(ActionTarget user, Targetable target, bool shared)
    {
        if(shared)
            return;
        foreach (var a in Effects)
            a.Apply(user, new ActionTarget(target));
        if(!Flashed)
            return;
        foreach (var s in user.Target.FindAllState<OnHitState>())
            foreach (var a in s.Effects)
                a.Apply(user, new ActionTarget(target));
    }

    void ApplyDamage(Game game, ActionTarget user, Targetable target, int value, bool shared)
    {
        ApplyOnHit(user, target, shared);
        int dmg = target.ApplyDamage(user.Target as Actionable, value);
        // Life steal uses the amount ApplyDamage returns, not the requested value.
        user.Target.VampHP(dmg, Vamp);
        game.AddEvent(new AttackedEvent(target.Name, game.Frame, user.Position));
        if(Flashed && dmg > 0)
            game.AddEvent(new FlashEvent(target.Name, game.Frame, Color.white));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Line measures the target entity's distance to the segment from the user to the aimed
        // position; other types use plain distance from the user.
        if(RangeType == ActionRangeType.Line)
            return base.CanUseTo(user, target) && SqDistancePtSegment(user.Position, target.Position, target.Target.Position) <= Range * Range;
        else
            return base.CanUseTo(user, target) && !(Vector2IntExt.DistanceSq(user.Position, target.Target.Position) > Range * Range);
    }

    /// <summary>
    /// Returns the squared distance from p to segment a–b. If p lies behind a or past b, the
    /// squared distance to that endpoint is returned; otherwise the perpendicular part of a - p is
    /// used. For a=(0,0), b=(10,0), p=(5,3), neither end test fires, n = (0,-3), and the result is
    /// 9.
    /// </summary>
    float SqDistancePtSegment(Vector2 a, Vector2 b, Vector2 p)
    {
        Vector2 d = b - a;
        Vector2 ap = a - p;
        float dotD = Vector2.Dot(d, ap);

        if (dotD > 0)
            return Vector2.Dot(ap, ap);

        Vector2 bp = p - b;
        if (Vector2.Dot(d, bp) > 0)
            return Vector2.Dot(bp, bp);

        Vector2 n = ap - d * (dotD / Vector2.Dot(d,d));

        return Vector2.Dot(n, n);
    }
}
