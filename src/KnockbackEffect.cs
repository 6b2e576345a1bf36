/*
 * Pushes a target unless it has SuperArmor. A HitState and a MoveState relative to the user's
 * position are added with the same Duration, so the hit state lasts as long as the movement.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Knockback", menuName = "Config/KnockbackEffect")]
public class KnockbackEffect : ActionEffect
{
    public int Duration;
    public int BackDuration;
    public int Speed;
    public MoveType Type;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Game game = target.Target.Game;
        if (target.Target.SuperArmor)
            return;
        target.Target.AddState(new HitState(game, Duration));
        target.Target.AddState(new MoveState(game, user.Position, Duration, Speed, Type, true));
    }
}
