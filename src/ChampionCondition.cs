/*
 * Accepts only Champion targets, plus Ghoul targets when CanApplyToGhoul is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChampionCondition", menuName = "Condition/ChampionCondition")]
public class ChampionCondition : UseCondition
{
    public bool CanApplyToGhoul;
    public override bool CanUseTo(Actionable user, Targetable target)
    {
        return target is Champion || (CanApplyToGhoul && target is Ghoul);
    }
}
