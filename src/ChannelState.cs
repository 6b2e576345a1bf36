/*
 * A channel that blocks actions and is cancelled by hits. It applies its effects from the caster
 * every Period frames, and applies its end effects whenever it ends, by expiry or by removal.
 */
using System.Collections.Generic;

public class ChannelState : State
{
    private Game Game;
    private int StartFrame;
    private int Period;
    private int Duration;
    private Targetable From;
    private List<ActionEffect> Effects;
    private List<ActionEffect> EndEffects;
    private string EffectType;

    public override bool IsEnd => Game.Frame >= StartFrame + Duration;
    public override bool BlockAct => true;

    public override bool IsCancelFromHit => true;

    public ChannelState(Targetable from, int duration, int period, List<ActionEffect> effects, List<ActionEffect> endEffects, string effectType)
    {
        From = from;
        Game = From.Game;
        StartFrame = Game.Frame;
        Duration = duration;
        Period = period;
        Effects = effects;
        EndEffects = endEffects;
        EffectType = effectType;
    }

    public override void Run(Targetable c)
    {
        base.Run(c);
        var diff = (Game.Frame - StartFrame);
        // AddState runs the state at once, so diff 0 ticks on the adding frame. With duration 30
        // and period 10, ticks fall at 0, 10 and 20, because RunState drops the ended state before
        // running at 30.
        if (diff % Period != 0 || diff < 0) return;

        foreach (var e in Effects)
        {
            e.Apply(new ActionTarget(From), new ActionTarget());
        }
    }

    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        foreach (var e in EndEffects)
        {
            e.Apply(new ActionTarget(From), new ActionTarget());
        }

        if (EffectType != "")
        {
            Game.AddEvent(new EffectEndEvent(From.Name, Game.Frame, EffectType));
        }
    }
}
