/*
 * Heals one target, or every live entity in circular range, and a negative result drains HP
 * instead. Each amount is credited to the caster, and display events and on-hit effects fire per
 * target. EffectScore stops AI from healing full-HP targets unless UseOnFull is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Heal", menuName = "Config/HealEffect")]
public class HealEffect : ActionEffect, IRange, IActionEffectOption, IOnHit
{
    public int Range;
    public float Coef;
    public int Heal;
    public bool Flashed;
    public string Type;
    public List<ActionEffect> OnHit;
    public bool UseOnFull;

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
            Use(user, TargetType == ActionTargetType.Self ? user.Target : target.Target);
        }
        else
        {
            foreach (var t in user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead && CanUseTo(user, new ActionTarget(c))))
                Use(user, t);
        }
    }

    void Use(ActionTarget user, Targetable target)
    {
        Game game = user.Target.Game;
        // Healing multipliers apply only when the flat Heal is non-negative; a negative Heal uses
        // 1 for both.
        float selfMult = Heal < 0 ? 1f : (100 + user.Target.HealMult) * 0.01f;
        float targetMult = Heal < 0 ? 1f : (100 + target.HealedMult) * 0.01f;
        // The clamp keeps the target between 1 HP and MaxHp. Example: Magic 30, Coef 2 and Heal 10
        // give 70. HealMult 20 and HealedMult -10 give 70 * 1.2 * 0.9 = 75.6, which rounds to 76
        // and is capped at 60 for a target at 90 of 150 HP.
        int value = Mathf.Clamp(Mathf.RoundToInt(user.Coef * (Coef * user.Target.Magic + Heal) * selfMult * targetMult), -target.Hp + 1, target.MaxHp - target.Hp);
        target.Hp += value;
        // The caster's Healing total also counts negative values, while the champion stat below
        // counts only positive ones.
        user.Target.Healing += value;
        target.Interact(user.Target);
        game.AddEvent(new HpEvent(target.Name, game.Frame, value));
        if (Flashed && value > 0)
            game.AddEvent(new FlashEvent(target.Name, game.Frame, new Color(0.529f, 0.886f, 0.305f)));
        if (user.Target is IChampionable champ && value > 0)
            champ.AsChampion.Stat.Stat.Healing += value;
        if (Type != "")
            game.AddEvent(new EffectEvent(target.Name, game.Frame, Type, -1, user.Position));
        foreach (var a in OnHit)
            a.Apply(user, new ActionTarget(target));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return base.CanUseTo(user, target) && IRangeExt.IsInRange(this, user.Position, target.Position);
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return OnHit;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        if (!UseOnFull && target.Target.MaxHp == target.Target.Hp)
            return -1f;
        return 2f;
    }
}
