/*
 * Rolls a run count and one of the configured effect groups, then spawns a RandomRunner that plays
 * that group at the caster's position plus Offset. The spawn, the rolled index and the count are
 * all reported as events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This wrapper lets the inspector serialize a list of effect lists.
/// </summary>
[Serializable]
public class RandomActions
{
    public List<ActionEffect> Effects;
}

[CreateAssetMenu(fileName = "Random", menuName = "Config/RandomEffect")]
public class RandomEffect : ActionEffect
{
    public RangeInfo RandomCount;
    public int StartDelay;
    public int Period;
    public List<RandomActions> Effects;
    public bool WithCaster;
    public string EffectType;
    public Vector2Int Offset;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        Vector2Int spawnPos = user.Target.Position + Offset;
        Game game = user.Target.Game;
        // Both rolls use game.Random, so results follow the game's own random state rather than
        // UnityEngine.Random.
        int count = game.Random.Range(RandomCount.Min, RandomCount.Max);
        int effect = game.Random.Range(0, Effects.Count - 1);
        RandomRunner runner = new RandomRunner(EffectType, count, user.Target, WithCaster, StartDelay, Period, spawnPos, Effects[effect].Effects);
        game.AddEntity(runner);
        game.AddEvent(new SpawnEvent(runner.Name, game.Frame, spawnPos));
        game.AddEvent(new RandomStateEvent(runner.Name, game.Frame, user.Target.Name, EffectType, effect, count));
    }
    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
