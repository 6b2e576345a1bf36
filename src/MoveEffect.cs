/*
 * Adds a MoveState to either an enemy target or the user, depending on TargetType. It can also
 * emit a directional visual event from the user toward the aimed position. CanUseTo accepts every
 * target and skips the base checks.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Move", menuName = "Config/MoveEffect")]
public class MoveEffect : ActionEffect
{
    public bool IgnoreCollision;
    public MoveType Type;
    public int Speed;
    public int Duration;
    public bool IsBlockAct;
    public string Effect;

    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        Game game = Target.Target.Game;
        if (TargetType == ActionTargetType.Enemy)
        {
            // Super-armored enemies are unaffected, and no event is emitted for them.
            if(Target.Target.SuperArmor)
                return;
            Target.Target.AddState(new MoveState(game, Target.Position, Duration, Speed, Type, IsBlockAct));
            if (Effect != "")
            {
                game.AddEvent(new DirEffectEvent(Target.Target.Name, game.Frame, Effect, -1, user.Position, Target.Position));
            }
        }
        else
        {
            // MoveToPos heads for the target entity's current position; other move types use the
            // aimed position.
            if (Type == MoveType.MoveToPos)
            {
                user.Target.AddState(new MoveState(game, Target.Target.Position, Duration, Speed, Type, IsBlockAct));
            }
            else
            {
                user.Target.AddState(new MoveState(game, Target.Position, Duration, Speed, Type, IsBlockAct));
            }
            if (Effect != "")
            {
                game.AddEvent(new DirEffectEvent(user.Target.Name, game.Frame, Effect, -1, user.Position, Target.Position));
            }
        }

    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 1f;
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        return true;
    }
}
