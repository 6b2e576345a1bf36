/*
 * Arms a MinHpApplyState on the user or the target; the state runs the listed effects once that
 * holder's HP falls to HpRatio percent of its max. A non-empty Identifier replaces any earlier
 * state that carries the same identifier.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// hp低于一定程度后施加一个效果
/// </summary>
[CreateAssetMenu(fileName = "MinHpApply", menuName = "AddStatConfig/MinHpApplyEffect")]
public class MinHpApplyEffect : ActionEffect, IOnHit, IActionEffectOption
{
    public string Identifier;
    public string EffectType;
    public int HpRatio;
    public int RemoveAfter;
    public List<ActionEffect> Effects;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        // TargetType 0 makes the user the holder; any other value makes the target the holder.
        Targetable t = (int)TargetType == 0 ? user.Target : target.Target;
        var game = t.Game;
        if (t.IsDead) return;
        if (Identifier != "")
        {
            t.RemoveState(s => (s as MinHpApplyState)?.Identifier == Identifier);
        }
        t.AddState(new MinHpApplyState(game, Identifier, EffectType, HpRatio, RemoveAfter,
            () =>
            {
                foreach (var effect in Effects)
                {
                    // The effects are applied later, from the original user onto the holder.
                    effect.Apply(user, new ActionTarget(t));
                }
            }));
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Refused while the target already holds a state with this Identifier.
        return base.CanUseTo(user, target) && target.Target.FindState(s => (s as MinHpApplyState)?.Identifier == Identifier) == null;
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
