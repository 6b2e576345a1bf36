/*
 * Puts a berserker state on the caster or the target, carrying a stat buff, a replacement attack
 * and a ratio.
 */
using UnityEngine;

[CreateAssetMenu(fileName="Berserker", menuName="Config/BerserkerEffect")]
public class BerserkerEffect : ActionEffect {
    public StatBuff Buff;
    public Action BuffedAttack;
    public int ApplyRatio;

    public override void Apply(ActionTarget user, ActionTarget target) {
        var champion = this.TargetType == ActionTargetType.Self ? user.Target : target.Target;

        champion.Interact(user.Target);

        var game = user.Target.Game;
        // The caster must be a Champion; the buffed attack's player takes its patch, which drives
        // that player's delay.
        var patch = (user.Target as Champion).GetPatch();

        champion.AddState(new BerserkerState(game, this.Buff, new ActionPlayer(this.BuffedAttack, game, user.Target as Champion, patch), this.ApplyRatio));
    }
}
