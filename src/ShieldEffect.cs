/*
 * Adds a ShieldState, with a shield amount and stat buff for Duration, to one chosen entity or to
 * each live entity within the configured Range and Shape.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Shield", menuName = "Config/ShieldEffect")]
public class ShieldEffect : ActionEffect, IRange, IActionEffectOption
{
    public int Duration;
    public StatBuff Buff;
    public int Shield;

    public int Range;
    public RangeShape Shape;
    public string EffectType;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if (RangeType == ActionRangeType.Self)
        {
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
        if (target.IsDead)
            return;
        target.Interact(user.Target);
        Game game = user.Target.Game;
        target.AddState(new ShieldState(game, Duration, Buff, Shield));
    }

    public int GetEffectRange()
    {
        return Range;
    }

    public RangeShape GetRangeShape()
    {
        return Shape;
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Range is measured to the aimed position, and with Band or None every area target fails.
        return base.CanUseTo(user, target) && IRangeExt.IsInRange(this, user.Position, target.Position);
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        // AI scoring rates shielding another entity above shielding oneself.
        if (target.Target == user)
            return 2f;
        return 3f;
    }
}
