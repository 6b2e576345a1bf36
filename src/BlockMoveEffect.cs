/*
 * Stops targets from moving for a set time, after a delay, with an optional visual event.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BlockMoveEffect", menuName="MoveConfig/BlockMoveEffect")]
public class BlockMoveEffect : ActionEffect {
    public int Delay;
    public int BlockMoveDuration;

    public string Effect;

    public override void Apply(ActionTarget user, ActionTarget target) {
        if (this.RangeType == ActionRangeType.Nearest) {
            this.Use(user.Target, target.Target);
            return;
        }

        // Candidates are tested against the aimed position rather than their own, unlike the stat
        // effects.
        var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => 
                !c.IsDead && this.CanUseTo(user, new ActionTarget(c, target.Position)));
        foreach (var elem in targets) {
            this.Use(user.Target, elem);
        }
    }

    private void Use(Targetable user, Targetable target) {
        var game = user.Game;

        // The event fires at once, before the delay has elapsed.
        if (this.Effect != "") {
            game.AddEvent(new TargetEffectEvent(target.Name, game.Frame, this.Effect, this.BlockMoveDuration, target.Name, Vector2Int.zero));
        }

        target.AddState(new DelayedApplyState(this.Delay, game, () => {
            // Checked when the delay ends, since the target may have died in the meantime.
            if (target.IsDead) {
                return;
            }

            target.AddState(new BlockMoveState(game, this.BlockMoveDuration));
        }));
    }

    /// <summary>
    /// Fixed weight of 2 in Score.
    /// </summary>
    protected override float EffectScore(Actionable user, ActionTarget target) {
        return 2;
    }
}
