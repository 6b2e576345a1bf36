/*
 * Holds the holder in place and blocks its actions, applying the on-hit effects from Self to
 * Target every Period frames. It ends after Duration frames, or when either Self or Target dies.
 * On end it sends an effect-end event if a type was given, ends a suppression state found on
 * Target, and applies the end effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuppressionState : State
{
    private int Duration;
    private readonly Targetable Self;
    private readonly Targetable Target;
    private readonly int StartFrame;
    private readonly Game Game;
    private readonly List<ActionEffect> OnHit;
    private readonly List<ActionEffect> EndEffects;
    private readonly int Period;
    private readonly string EffectType;
    private bool CanCancel;

    public override bool BlockAct { get { return true; } }
    public override bool BlockMove { get { return true; } }

    public override bool IsCancelFromHit { get { return CanCancel; } }

    /// <summary>
    /// A negative Duration removes the time limit, so only a death ends the state.
    /// </summary>
    public override bool IsEnd { get { return (Duration >= 0 && Game.Frame >= StartFrame + Duration) || Self.IsDead || Target.IsDead; } }

    public SuppressionState(Targetable self, Targetable target, int duration, int period, List<ActionEffect> onHit, List<ActionEffect> endEffects, 
        string effectType, bool canCancel)
    {
        Self = self;
        Target = target;
        Duration = duration;
        Game = self.Game;
        StartFrame = Game.Frame;
        Period = period;
        OnHit = onHit;
        EndEffects = endEffects;
        EffectType = effectType;
        CanCancel = canCancel;
    }

    public override void OnStart(Targetable c)
    {
        // Suppression states are excluded, so an existing one survives even when it is marked
        // cancellable.
        c.RemoveState(s => !(s is SuppressionState) && s.IsCancelFromHit);
    }

    public override void Run(Targetable c)
    {
        // Offset 0 counts, so with Period 30 the effects apply at offsets 0, 30 and 60.
        if ((Game.Frame - StartFrame) % Period == 0)
        {
            foreach (var onHit in OnHit)
            {
                onHit.Apply(new ActionTarget(Self, Target.Position), new ActionTarget(Target));
            }
        }
    }

	public override void OnEnd(Targetable c)
	{
		if (EffectType != "")
			Game.AddEvent(new EffectEndEvent(Self.Name, Game.Frame, EffectType));

		// Setting Target's Duration to 0 makes its IsEnd true right away, even if it had no time
		// limit.
		var s = Target.FindState<SuppressionState>();
		if (s != null)
			s.Duration = 0;
		foreach (var endEffect in EndEffects)
		{
            endEffect.Apply(new ActionTarget(Self, Target.Position), new ActionTarget(Target));
		}
	}
}
