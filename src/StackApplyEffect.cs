/*
 * Starts a periodic StackApplyState aimed at the user or the target. The state is placed on the
 * user instead when LiveWithCaster is set. Nothing happens if the aimed entity is dead.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StackApply", menuName = "EffectConfig/StackApplyEffect")]
public class StackApplyEffect : ActionEffect, IOnHit, IActionEffectOption
{
    public int Period;
    public int StartDelay;
    public int MinCount;
    public int CountPerStack;
    public List<ActionEffect> Effects;
    public bool LiveWithCaster;
    public string EndTrigger;
    public override void Apply(ActionTarget user, ActionTarget target)
    {

        // TargetType 0 aims at the user; any other value aims at the target.
        Targetable t = (int)TargetType == 0 ? user.Target : target.Target;
        if (t.IsDead) return;
        (LiveWithCaster ? user.Target : t).AddState(new StackApplyState(user.Target, t, StartDelay, Period, MinCount, CountPerStack, Effects, EndTrigger));
    }

    public List<ActionEffect> GetOnHitEffect()
    {
        return Effects;
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2;
    }
}
