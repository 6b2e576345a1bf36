/*
 * Strikes a target after a delay in frames counted from StartFrame. It can chain to the nearest
 * unhit unit on the struck target's team within range. Each hop is a new Lightning that starts at
 * the struck target's position and copies the set of units already hit, so no unit is struck twice
 * in one chain. The entity removes itself ten frames after the strike frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Lightning : Projectile
{
    public int Delay;
    public bool IsChain;
    public int ChainRange;
    public string RealID;
    public override string ID => RealID;
    public readonly Targetable Target;
    private readonly List<ActionEffect> OnHit;
    private readonly string HitEffect;
    private readonly HashSet<Targetable> Hit = new();
    public Lightning(string realID, Targetable attacker, Targetable target, List<ActionEffect> onHit, Vector2Int startFrom, string hitEffect, int delay, bool isChain, int chainRange) : base(attacker)
    {
        RealID = realID;
        Target = target;
        OnHit = onHit;
        HitEffect = hitEffect;
        Delay = delay;
        IsChain = isChain;
        ChainRange = chainRange;
        Position = startFrom;
        Hit.Add(Target);
    }
    public override void Run()
    {
        if (Game.Frame == StartFrame + Delay + 10)
        {
            Game.RemoveEntity(this);
            return;
        }
        if (Game.Frame == StartFrame + Delay)
        {
            // A dead target gets no strike and ends the chain here, though the entity still
            // removes itself ten frames later.
            if (Target.IsDead) return;

            foreach (var h in OnHit)
            {
                h.Apply(new ActionTarget(Attacker), new ActionTarget(Target));
            }
            if (HitEffect != null)
                Game.AddEvent(new EffectEvent(Target.Name, Game.Frame, HitEffect, -1, -1, Target.Position, Vector2Int.zero));
            if (!IsChain) return;

            var newTarget = Game.GetAllLiveEntity<Targetable>(t => t.CanTarget && !t.IsDead && Target.Team == t.Team && !Hit.Contains(t)).MinBy(t => t.Distance(Target));
            // The chain stops when no unit is left or when the nearest unit lies beyond ChainRange
            // squared.
            if (newTarget == null || newTarget.Distance(Target) > ChainRange * ChainRange) return;

            Lightning l = new(RealID, Attacker, newTarget, OnHit, Target.Position, HitEffect, Delay, IsChain, ChainRange);
            foreach (Targetable tg in Hit)
                l.Hit.Add(tg);
            Game.AddEvent(new SpawnEvent(l.Name, Game.Frame, l.Position));
            Game.AddEntity(l);
        }
    }
}
