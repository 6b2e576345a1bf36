/*
 * The magic counterpart of the attack effect. Damage comes from the user's Magic, range uses the
 * configurable Shape, and area casts lower the coefficient by 10% for each extra target. Use
 * splits damage with the strongest DamageShareState partner, and ApplyDamage runs on-hit effects
 * before applying damage, life steal and events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Magic", menuName = "Config/MagicEffect")]
public class MagicEffect : ActionEffect, IRange, IActionEffectOption
{
    public int Range;
    public RangeShape Shape;
    public float Coef;
    public int Damage;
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
        return Shape;
    }

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if (RangeType == ActionRangeType.Self)
        {
            Use(user, target);
        }
        else
        {
            var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && CanUseTo(user, new ActionTarget(c, target.Position)));
            // Damage falls off with crowd size: 3 targets give 1 - 0.1 * 2 = 0.8, which is used
            // for every target in this cast.
            user.Coef = 1f - 0.1f * (targets.Count - 1);
            foreach (var t in targets)
                Use(user, new ActionTarget(t));
        }
    }

    public void Use(ActionTarget user, ActionTarget target)
    {
        target.Target.Interact(user.Target);
        if (CallEvent)
            user.Target.CallStateAttack(target.Target);
        Game game = user.Target.Game;
        // Unlike the attack formula, the flat Damage is added before truncation: 0.8 * 1.2 * 50 +
        // 3 = 51.
        int dmg = (int)(user.Coef * Coef * user.Target.Magic + Damage);
        DamageShareState dmgState = target.Target.FindAllState<DamageShareState>().MaxBy(c => c.Ratio);
        if (BlockSharing || dmgState == null || dmgState.Sharing == target.Target || dmgState.Sharing.IsDead)
            ApplyDamage(game, user, target, dmg, false);
        else
        {
            // The shared portion is rounded up, so the direct target never takes more than its
            // unshared fraction. The partner's portion is then cut further by Reducing.
            int sharedDmg = Mathf.CeilToInt(dmg * dmgState.Ratio);
            dmg -= sharedDmg;
            ApplyDamage(game, user, target, dmg, false);
            ApplyDamage(game, user, new ActionTarget(dmgState.Sharing), Mathf.CeilToInt(sharedDmg * (1 - dmgState.Reducing)), true);
        }
    }

    /// <summary>
    /// Shared damage skips on-hit effects, and the user's OnHitState effects run only when Flashed
    /// is set.
    /// </summary>
    void ApplyOnHit(ActionTarget user, ActionTarget target, bool shared)
    {
        if (shared)
            return;
        foreach (var a in Effects)
            a.Apply(user, target);
        if (!Flashed)
            return;
        foreach (var s in user.Target.FindAllState<OnHitState>())
            foreach (var a in s.Effects)
                a.Apply(user, target);
    }

    void ApplyDamage(Game game, ActionTarget user, ActionTarget target, int value, bool shared)
    {
        ApplyOnHit(user, target, shared);
        int dmg = target.Target.ApplyDamage(user.Target as Actionable, value);
        user.Target.VampHP(dmg, Vamp);
        game.AddEvent(new AttackedEvent(target.Target.Name, game.Frame, user.Position));
        if (Flashed && dmg > 0)
            game.AddEvent(new FlashEvent(target.Target.Name, game.Frame, Color.white));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Band and None shapes always fail IsInRange, so area casts with them hit nothing.
        return base.CanUseTo(user, target) && IRangeExt.IsInRange(this, user.Position, target.Target.Position);
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
