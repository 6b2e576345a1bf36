/*
 * Grants the caster a stat buff through a channel state, whatever the aimed target is.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName ="AddStatChannel", menuName="AddStatConfig/AddStatChannelEffect")]
public class AddStatChannelEffect : ActionEffect {
    public int Duration;

    public StatBuff Buff;
    public StatBuffCoef Coef;
    public string Name;

    public override void Apply(ActionTarget user, ActionTarget target) {
        var game = user.Target.Game;

        var grant = new StatBuff();
        // The grant combines the fixed Buff with the Coef portion computed from the caster in one
        // StatBuff.
        grant.Add(this.Buff);
        grant.Add(user.Target, this.Coef);

        user.Target.AddState(new AddStatChannelState(game, this.Duration, grant, this.Name, true, user.Target, this.TargetType));
    }

    protected override float EffectScore(Actionable user, ActionTarget target) {
        return 2.0f;
    }
}
