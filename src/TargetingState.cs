/*
 * Pair of states linking a caster to the target it has marked. The target's state shows an effect
 * and flags the caster's record as triggered when the target is attacked. It ends by itself once
 * the caster's record no longer points at it, for example after a new mark or after the record is
 * removed.
 */
using UnityEngine;

public class TargetingState : State
{
    public Targetable Caster;
    public Targetable Self;
    public string Effect;
    private Vector2Int SpawnOffset;

    public override bool IsEnd => Caster.FindState<TargetingCasterState>()?.Target != Self;


    public TargetingState(Targetable caster, Targetable self, string effect, Vector2Int spawnOffset)
    {
        Caster = caster;
        Self = self;
        Effect = effect;
        SpawnOffset = spawnOffset;
    }
    public override void OnStart(Targetable c)
    {
        Self.Game.AddEvent(new EffectEvent(Self.Name, Self.Game.Frame, Effect, -1, Caster.Name, Vector2Int.zero, SpawnOffset));
    }

    public override void OnAttacked(Targetable attacker, Targetable attacked)
    {
        var state = Caster.FindState<TargetingCasterState>();
        // Hits count only while this mark is still the caster's current one.
        if (state?.Target != Self) return;
        state.Triggered = true;
    }

    public override void OnEnd(Targetable c)
    {
        Self.Game.AddEvent(new EffectEndEvent(Self.Name, Self.Game.Frame, Effect));
    }

}

public class TargetingCasterState : State
{
    public Targetable Target;
    public bool Triggered = false;

    public TargetingCasterState(Targetable target)
    {
        Target = target;
    }
}
