/*
 * Makes a living target taunted by the user for Duration through a TauntState and emits an
 * EffectEvent of EffectType. Dead targets are skipped.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Taunt", menuName = "Config/TauntEffect")]
public class TauntEffect : ActionEffect
{
    public int Duration;
    public string EffectType;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if(target.Target.IsDead)
            return;
        target.Target.Interact(user.Target);
        Game game = user.Target.Game;
        target.Target.AddState(new TauntState(user.Target, Duration));
        // Unlike the other effects, this event is sent even when EffectType is empty.
        game.AddEvent(new EffectEvent(target.Target.Name, game.Frame, EffectType, Duration, user.Position));
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
