/*
 * Channel-like state that blocks acting and grants super armor. Starting StartDelay frames in, it
 * applies its effects from From to To every Period frames until its count runs out, then fires the
 * end trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class StackApplyState : AddStatState
{
    private int Period;
    private int RemainCount;
    private Targetable From;
    private List<ActionEffect> Effects;
    private Targetable To;
    private string EndTrigger;
    public override bool BlockAct => true;

    public override bool IsEnd => RemainCount == 0;

    public override bool IsCancelFromHit => false;

    public StackApplyState(Targetable from, Targetable to, int startDelay, int period, int minCount, int countPerStack, List<ActionEffect> effects, string endTrigger) : base(from.Game, -1, false, new StatBuff() { SuperArmor = true })
    {
        From = from;
        To = to;
        StartFrame = Game.Frame + startDelay;
        // The count grows with the caster's action stacks: MinCount 2, CountPerStack 1 and 3
        // stacks give 5 applications.
        RemainCount = minCount + countPerStack * from.FindState<ActionStackState>(null).Stack;
        Period = period;
        Effects = effects;
        EndTrigger = endTrigger;
    }

    public override void Run(Targetable c)
    {
        if (c.IsDead) return;
        base.Run(c);
        var frame = Game.Frame - StartFrame;
       
        if (frame == 0)
        {
            // On the first active frame it announces the total span, RemainCount times Period
            // frames.
            Game.AddEvent(new StackApplyEvent(c.Name, Game.Frame, RemainCount * Period));
        }
        // Frames before the start and frames between periods are skipped; frame 0 counts, so the
        // first application happens immediately.
        if (frame % Period != 0 || frame < 0) return;

        RemainCount--;
        foreach (var effect in Effects)
        {
            effect.Apply(new ActionTarget(From), new ActionTarget(To ?? c));
        }
    }

    public override void OnEnd(Targetable c)
    {
        Game.AddEvent(new TriggerEvent(From.Name, Game.Frame, EndTrigger, ""));
    }
}
