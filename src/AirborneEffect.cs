/*
 * Knocks a target airborne for Duration and reports it.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="Airborne", menuName="Config/AirborneEffect")]
public class AirborneEffect : ActionEffect {
    public int Duration;

    public override void Apply(ActionTarget user, ActionTarget target) {
        // Dead or super-armored targets are left untouched: no interaction, state or event.
        if (target.Target.IsDead || target.Target.SuperArmor) {
            return;
        }

        target.Target.Interact(user.Target);

        var game = user.Target.Game;

        target.Target.AddState(new AirborneState(game, this.Duration));

        game.AddEvent(new AirborneEvent(target.Target.Name, game.Frame, this.Duration, user.Position));
    }
}
