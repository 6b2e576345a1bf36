/*
 * Configures an effect runner. Apply creates an EffectRunner at the caster's current position with
 * the duration, delay, period and Effects list, adds it to the Game and queues a spawn event
 * there. The same Effects list is reported as the on-hit effects.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Runner", menuName = "Config/RunnerEffect")]
public class RunnerEffect : ActionEffect, IOnHit, IActionEffectOption
{
    public string Name;
    public int Duration;
    public int Period;
    public int Delay;
    public List<ActionEffect> Effects;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        var position = user.Target.Position;
        var runner = new EffectRunner(Name, Duration, user.Target, Delay, Period, position, Effects);
        var game = user.Target.Game;
        game.AddEntity(runner);
        game.AddEvent(new SpawnEvent(runner.Name, game.Frame, position));
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return Effects;
    }
}
