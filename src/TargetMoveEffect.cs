/*
 * Gives the user, not the target, a TargetMoveState with the configured move speed bonus; the
 * target argument is ignored.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TargetMove", menuName = "AddStatConfig/TargetMoveEffect")]
public class TargetMoveEffect : ActionEffect
{
    public int MoveSpeedBuff;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        user.Target.AddState(new TargetMoveState(user.Target as Actionable, MoveSpeedBuff));
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
