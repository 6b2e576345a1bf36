/*
 * Adds an UltBerserkerState to the user, using the inherited duration, permanence, buff and name
 * plus Cut. It first checks that the chosen entity (user or target, by TargetType) is alive.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UltBerserker", menuName = "AddStatConfig/UltBerserkerEffect")]
public class UltBerserkerEffect : AddStatEffect
{
    public int Cut;

    public override void Apply(ActionTarget user, ActionTarget target)
    {

        if ((TargetType == ActionTargetType.Self ? user.Target : target.Target).IsDead)
            return;

        user.Target.AddState(new UltBerserkerState(user.Target.Game, Duration, IsPermanent, Buff, Name, Cut));
    }
}
