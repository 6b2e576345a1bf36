/*
 * Applies its effects a fixed number of times, every Period frames after a start delay, to a fixed
 * target or else to its owner. It ends once the count runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomState : State
{
    private Game Game;
    private int StartFrame;
    private int Period;
    private int RemainCount;
    private Targetable From;
    private List<ActionEffect> Effects;
    private Targetable To;
    private string EffectName;

    public override bool IsEnd => RemainCount == 0;

    public RandomState(Targetable from, Targetable to, int startDelay, int period, int count, List<ActionEffect> effects, string effectName)
    {
        From = from;
        To = to;
        Game = From.Game;
        StartFrame = Game.Frame + startDelay;
        RemainCount = count;
        Period = period;
        Effects = effects;
        EffectName = effectName;
    }

    public override void Run(Targetable c)
    {
        if (c.IsDead) return;
        base.Run(c);
        var diff = (Game.Frame - StartFrame);
        // Example: count 3, delay 2 and period 5 tick at creation +2, +7 and +12, after which
        // IsEnd holds. Frames before the delay give a negative diff and are skipped.
        if (diff % Period != 0 || diff < 0) return;

        --RemainCount;
        foreach (var e in Effects)
        {
            e.Apply(new ActionTarget(From), new ActionTarget(To ?? c));
        }
    }

    public override void OnEnd(Targetable c)
    {
        Game.AddEvent(new EffectEndEvent(c.Name, Game.Frame, EffectName));
    }
}
