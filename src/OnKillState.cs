/*
 * Holds effects that fire from OnKillInteract, which Targetable.Death invokes on the states of
 * qualifying killers. Permanent instances never time out.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnKillState : State
{
    private readonly Game Game;
    private readonly int StartFrame;
    private readonly int Duration;
    public readonly List<ActionEffect> Effects;
    private readonly bool Permanent;
    private readonly Targetable Caster;

    public override bool IsPermanent => Permanent;
    public override bool IsEnd => !IsPermanent && Game.Frame >= StartFrame + Duration;

    public OnKillState(Game game, int duration, bool isPermanent, Targetable caster, List<ActionEffect> effects)
    {
        Game = game;
        StartFrame = Game.Frame;
        Duration = duration;
        Permanent = isPermanent;
        Effects = effects;
        Caster = caster;
    }

    public override void OnKillInteract(Targetable c)
    {
        foreach (var e in Effects)
        {
            // The stored caster is the source and the dead unit is the target. That unit has
            // already been removed from the game by the time this runs.
            e.Apply(new ActionTarget(Caster), new ActionTarget(c));
        }
    }
}
