/*
 * Strips every crowd-control state from the target and, when Effect is set to a non-empty name,
 * posts a visual effect event on the target.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dispel", menuName = "EffectConfig/DispelEffect")]
public class DispelEffect : ActionEffect
{
    public string Effect;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        var game = user.Target.Game;

        Target.Target.RemoveState(s => (s as ICCState)?.IsCC ?? false);

        if (Effect != "")
            user.Target.Game.AddEvent(new EffectEvent(Target.Target.Name, game.Frame, this.Effect, -1, Vector2Int.zero));

    }

}
