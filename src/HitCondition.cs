/*
 * A use condition that holds only while the target has an AirborneState, a HitState or a
 * BlockMoveState, or has a SuppressionState that hits do not cancel.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HitCondition", menuName = "Condition/HitCondition")]
public class HitCondition : UseCondition
{
    public override bool CanUseTo(Actionable user, Targetable target)
    {
        var state = target.FindState<State>(s =>
        {
            if (s is AirborneState || s is HitState || s is BlockMoveState)
                return true;

            // Suppression은 예외
            if (s is SuppressionState suppressionState && !suppressionState.IsCancelFromHit)
                return true;
            
            return false;
        });

        return state != null;
    }
}
