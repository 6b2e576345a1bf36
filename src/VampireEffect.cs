/*
 * Puts a champion user into a VampireState. An ActionPlayer is built for UltAttack with the
 * champion's patch, and the state holds it together with BatMoveSpeed, the Heal effect and
 * HealPeriod.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Vampire", menuName = "AddStatConfig/VampireEffect")]
public class VampireEffect : ActionEffect
{
    public int HealPeriod;
    public int BatMoveSpeed;
    public HealEffect Heal;
    public Action UltAttack;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Champion champion = user.Target as Champion;
        PatchData patch = champion.GetPatch();
        ActionPlayer player = new ActionPlayer(UltAttack, user.Target.Game, champion, patch);
        user.Target.AddState(new VampireState(champion, player, BatMoveSpeed, Heal, HealPeriod));
    }
}
