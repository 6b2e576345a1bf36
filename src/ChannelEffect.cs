/*
 * Puts a channel state on the caster with its duration, period and two effect lists, and raises an
 * effect event when EffectType is set.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Channel", menuName="Config/ChannelEffect")]
public class ChannelEffect : ActionEffect, IOnHit, IActionEffectOption {
    public int Duration;
    public int Period;

    public string EffectType;

    public List<ActionEffect> Effects;
    public List<ActionEffect> EndEffects;

    public override void Apply(ActionTarget user, ActionTarget target) {
        var game = user.Target.Game;

        user.Target.AddState(new ChannelState(user.Target, this.Duration, this.Period, this.Effects, this.EndEffects, this.EffectType));

        if (this.EffectType != "") {
            game.AddEvent(new EffectEvent(user.Target.Name, game.Frame, this.EffectType, this.Duration, user.Position));
        }
    }

    /// <summary>
    /// Only Effects counts as on-hit, so Score and UltScore ignore EndEffects.
    /// </summary>
    public List<ActionEffect> GetOnHitEffect() {
        return this.Effects;
    }
}
