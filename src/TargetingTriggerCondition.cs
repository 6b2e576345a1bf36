/*
 * Passes only when the user's mark has been triggered on this exact target. Applying it consumes
 * the mark by removing both the caster's record and the target's state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TargetingTriggerCondition", menuName = "Condition/TargetingTriggerCondition")]
public class TargetingTriggerCondition : UseCondition
{
    public override void Apply(Targetable user, ActionTarget target)
    {
        user.RemoveState<TargetingCasterState>();
        target.Target.RemoveState(s => (s as TargetingState)?.Caster == user);
    }

    public override bool CanUseTo(Actionable user, Targetable target)
    {
        var state = user.FindState<TargetingCasterState>();
        return state != null && state.Triggered && state.Target == target;
    }
}
