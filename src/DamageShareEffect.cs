/*
 * Gives the caster a damage-sharing state defined by range, ratio, reduction and either a duration
 * or permanence.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DamageShare", menuName="AddStatConfig/DamageShareEffect")]
public class DamageShareEffect : ActionEffect, IRange, IActionEffectOption {
    public int Range;
    public float Ratio;

    public bool Permanent;
    public int Duration;

    public float Reducing;

    public override void Apply(ActionTarget user, ActionTarget target) {
        user.Target.AddState(new DamageShareApplyState(user.Target.Game, this.Range, this.Ratio, this.Reducing, this.Permanent, this.Duration));
    }

    /// <summary>
    /// Also read by UltScore, which tests entities within this range minus 20, and by IsInRange,
    /// which uses a circle.
    /// </summary>
    public int GetEffectRange() {
        return this.Range;
    }

    public RangeShape GetRangeShape() {
        return RangeShape.Circle;
    }
}
