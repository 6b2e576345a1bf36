/*
 * Attaches a PoisonState to the target, recording the caster, poison amount, tick period, damage
 * and the current frame as its start.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Poison", menuName = "AddStatConfig/PoisonEffect")]
public class PoisonEffect : ActionEffect
{
    public int Poison;
    public int Period;
    public int Damage;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        target.Target.AddState(new PoisonState((user.Target as Actionable), Poison, Period, Damage, user.Target.Game.Frame));
    }
}
