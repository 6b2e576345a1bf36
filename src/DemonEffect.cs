/*
 * Puts targets into a demon state holding a buff, a name and an attack player built for the
 * caster.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Demon", menuName = "AddStatConfig/DemonEffect")]
public class DemonEffect : ActionEffect {
    public StatBuff Buff;
    public Action Attack;

    public string Name;
    public string EffectType;

    public override void Apply(ActionTarget user, ActionTarget target) {
        if (this.RangeType == ActionRangeType.Nearest) {
            var use = this.TargetType == ActionTargetType.Self ? user.Target : target.Target;
            this.Use(user, use);
            return;
        }

        // Other range types cover every live entity that CanUseTo accepts, each tested at its own
        // position.
        var targets = user.Target.Game.GetAllLiveEntity<Targetable>(c => !c.IsDead);
        foreach (var elem in targets) {
            if (this.CanUseTo(user, new ActionTarget(elem))) {
                this.Use(user, elem);
            }
        }
    }

    private void Use(ActionTarget user, Targetable target) {
        if (target.IsDead) {
            return;
        }

        target.Interact(user.Target);
        var game = user.Target.Game;
        // The caster must be a Champion, because its patch feeds the attack player.
        var champion = user.Target as Champion;
        target.AddState(new DemonState(game, new ActionPlayer(this.Attack, game, champion, champion.GetPatch()), this.Buff, this.Name));
        // The event is sent with duration -1, since this effect has no Duration field.
        game.AddEvent(new EffectEvent(target.Name, game.Frame, this.EffectType, -1, user.Position));
    }
}
