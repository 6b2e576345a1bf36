/*
 * Staggers a living target without SuperArmor by adding a HitState for Duration and emitting a hit
 * event. A named visual effect is also sent when Effect is non-empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Hit", menuName = "Config/HitEffect")]
public class HitEffect : ActionEffect
{
    public int Duration;
    public string Effect;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Game game = user.Target.Game;
        // Dead or super-armored targets are left untouched and produce no events.
        if (target.Target.IsDead || target.Target.SuperArmor)
            return;
        target.Target.Interact(user.Target);
        target.Target.AddState(new HitState(game, Duration));
        game.AddEvent(new HitEvent(target.Target.Name, game.Frame, Duration, user.Position));
        if (Effect != "")
            game.AddEvent(new EffectEvent(target.Target.Name, game.Frame, Effect, Duration, user.Position));
    }
}
