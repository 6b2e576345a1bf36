/*
 * Keeps one mark per caster. It clears the caster's previous record and any mark this caster
 * already left on the target, then records the new target on the caster and adds a TargetingState
 * to the target.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Targeting", menuName = "EffectConfig/TargetingEffect")]
public class TargetingEffect : ActionEffect
{
    public string Effect;
    public Vector2Int SpawnOffset;


    public override void Apply(ActionTarget user, ActionTarget target)
    {
        user.Target.RemoveState<TargetingCasterState>();
        target.Target.RemoveState(s => (s as TargetingState)?.Caster == user.Target);

        user.Target.AddState(new TargetingCasterState(target.Target));
        target.Target.AddState(new TargetingState(user.Target, target.Target, Effect, SpawnOffset));

    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Refused if the target already carries this caster's mark.
        return base.CanUseTo(user, target) && !target.Target.HasState<TargetingState>(s => s.Caster == user.Target);
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2;
    }
}
