/*
 * Schedules Effects on a target, or on the user when TargetType is Self, through a TimeState with
 * start delay, period and duration. With LiveWithCaster set, the state is stored on the caster
 * instead of the target. CancelWithHit and IsPermanent are passed on to the state.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Time", menuName = "Config/TimeEffect")]
public class TimeEffect : ActionEffect, IOnHit, IActionEffectOption
{
    public string Identifier;
    public int Duration;
    public int Period;
    public int StartDelay;
    public string IconType;
    public string EffectType;
    public List<ActionEffect> Effects;
    public bool LiveWithCaster;
    public bool CancelWithHit;
    public bool IsPermanent;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Targetable t = TargetType == ActionTargetType.Self ? user.Target : target.Target;
        Game game = t.Game;
        if (t.IsDead)
            return;
        Targetable m = LiveWithCaster ? user.Target : t;
        if (Identifier != "")
        {
            // A non-empty Identifier makes the new state replace any earlier one with the same
            // Identifier on the holder, so applying it twice leaves one state.
            m.RemoveState(s => s is TimeState a && a.Identifier == Identifier);
        }
        m.AddState(new TimeState(Identifier, user.Target, t, CancelWithHit, StartDelay, Duration, Period, Effects, IconType, IsPermanent));
        if (EffectType != "")
        {
            game.AddEvent(new EffectEvent(t.Name, game.Frame, EffectType, Duration, user.Position));
        }
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return Effects;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
