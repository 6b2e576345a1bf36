/*
 * Gives targets a deathless state for a fixed duration; it raises no event and scores 0 in Score.
 */
using UnityEngine;

[CreateAssetMenu(fileName="Deathless", menuName="AddStatConfig/DeathlessEffect")]
public class DeathlessEffect : ActionEffect {
    public int Duration;

    /// <summary>
    /// Nearest grants it to one entity; otherwise it goes to every live entity that passes
    /// CanUseTo.
    /// </summary>
    public override void Apply(ActionTarget user, ActionTarget target) {
        if (this.RangeType == ActionRangeType.Nearest) {
            // Self gives the state to the caster; otherwise it goes to the aimed entity.
            var use = this.TargetType == ActionTargetType.Self ? user.Target : target.Target;
            this.Use(user, use);
            return;
        }

        var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead);
        // Each entity is tested at its own position.
        foreach (var elem in targets) {
            if (this.CanUseTo(user, new ActionTarget(elem))) {
                this.Use(user, elem);
            }
        }
    }

    /// <summary>
    /// Skips dead targets; the target interacts with the caster before the state is added.
    /// </summary>
    private void Use(ActionTarget user, Targetable target) {
        if (target.IsDead) {
            return;
        }

        target.Interact(user.Target);
        var game = user.Target.Game;

        target.AddState(new DeathlessState(game, this.Duration));
    }
}
