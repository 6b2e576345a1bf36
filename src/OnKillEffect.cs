/*
 * Adds an OnKillState holding Effects to one chosen entity, or to every live entity that passes
 * CanUseTo. The state lasts for Duration, or stays permanently when IsPermanent is set.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "OnKill", menuName = "AddStatConfig/OnKillEffect")]
public class OnKillEffect : ActionEffect
{
    public int Duration;
    public bool IsPermanent;
    public List<ActionEffect> Effects;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Game game = user.Target.Game;
        if (RangeType == ActionRangeType.Self)
        {
            Use(user, TargetType == ActionTargetType.Self ? user.Target : target.Target);
        }
        else
        {
            foreach (var t in user.Target.Game.GetAllLiveEntity<Targetable>(e => !e.IsDead))
                if (CanUseTo(user, new ActionTarget(t)))
                    Use(user, t);
        }
    }

    void Use(ActionTarget user, Targetable target)
    {
        // Dead targets are skipped, which matters in the Self branch, where no live filter is
        // applied.
        if (target.IsDead)
            return;
        target.Interact(user.Target);
        Game game = user.Target.Game;
        target.AddState(new OnKillState(game, Duration, IsPermanent, target, Effects));
    }
}
