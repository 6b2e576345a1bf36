/*
 * Gives targets a timed or permanent stat buff and reports an effect event for each one.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AddStat", menuName="Config/AddStatEffect")]
public class AddStatEffect : ActionEffect {
    public int Duration;

    public StatBuff Buff;
    public StatBuffCoef Coef;
    public string Name;
    public string EffectType;
    public bool IsPermanent;

    public override void Apply(ActionTarget user, ActionTarget target) {
        // Nearest applies to a single entity. Any other range type scans every live entity and
        // applies to each one CanUseTo accepts.
        if (this.RangeType == ActionRangeType.Nearest) {
            var use = this.TargetType == ActionTargetType.Self ? user.Target : target.Target;
            this.Use(user, use);
            return;
        }

        var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead);
        foreach (var elem in targets) {
            // Each candidate is wrapped at its own position, so range checks use the spot where
            // that entity stands.
            if (this.CanUseTo(user, new ActionTarget(elem))) {
                this.Use(user, elem);
            }
        }
    }

    /// <summary>
    /// Dead targets are skipped. Otherwise the target interacts with the caster and receives a buff
    /// built from the fixed Buff plus the caster's Coef part, and an event is raised at the
    /// caster's position.
    /// </summary>
    private void Use(ActionTarget user, Targetable target) {
        if (target.IsDead) {
            return;
        }

        target.Interact(user.Target);
        var game = user.Target.Game;

        var grant = new StatBuff();
        grant.Add(this.Buff);
        grant.Add(user.Target, this.Coef);

        target.AddState(new AddStatState(game, this.Duration, this.IsPermanent, grant, this.Name));

        game.AddEvent(new EffectEvent(target.Name, game.Frame, this.EffectType, this.Duration, user.Position));
    }

    protected override float EffectScore(Actionable user, ActionTarget target) {
        return 2.0f;
    }
}
