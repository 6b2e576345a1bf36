/*
 * Passes when the target has lost at least Used HP from its max.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UsedHpCondition", menuName = "Condition/UsedHpCondition")]
public class UsedHpCondition : UseCondition
{
    public int Used;
    public override bool CanUseTo(Actionable user, Targetable target)
    {
        return target.MaxHp - target.Hp >= Used;
    }
}
