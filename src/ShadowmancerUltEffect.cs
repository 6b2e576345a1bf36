/*
 * Gives the target a ShadowmancerUltState, with the user as caster and MagicPerStack as the magic
 * gained per stack.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShadowmancerUlt", menuName = "AddStatConfig/ShadowmancerUltEffect")]
public class ShadowmancerUltEffect : ActionEffect
{
    public int MagicPerStack;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        target.Target.AddState(new ShadowmancerUltState(user.Target.Game, user.Target as Champion, MagicPerStack));
    }
}
