/*
 * Moves an arrow each frame toward a target point or, when it penetrates, along a fixed direction,
 * and hits targets that all of its hit effects accept. A non-penetrating arrow hits only the
 * nearest valid target and then completes. A penetrating one keeps flying and hits every valid
 * target each frame. A completed arrow runs a few more frames before it is removed, and an arrow
 * is also removed once it leaves the field by more than 50 units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Arrow : Projectile
{
    public int Speed;
    private string RealID;
    private Vector2Int To;
    private bool Complete;
    private bool Penetrate;
    public override string ID => RealID;
    private readonly Dictionary<Targetable, int> Attacked = new();
    private int After;
    private List<ActionEffect> OnHit;
    private string HitEffect;
    private Vector2 Dir;
    private bool InitDir;
    public Arrow(string realID, string hitEffect, Targetable attacker, Vector2Int to, bool penetrate, List<ActionEffect> onHit) : base(attacker)
    {
        HitEffect = hitEffect;
        To = to;
        OnHit = onHit;
        RealID = realID;
        Penetrate = penetrate;
    }
    public override void Run()
    {
        // A penetrating arrow takes its direction once, on the first run, so it keeps flying
        // straight past the target point.
        if (Penetrate && !InitDir)
        {
            Dir = To - Position;
            Dir.Normalize();
            InitDir = true;
        }
        if (After == 0)
        {
            var top = Game.GetAllLiveEntity<Targetable>(c => c.CanTarget && !c.IsDead && OnHit.TrueForAll(h => h.CanUseTo(new ActionTarget(Attacker, Position), new ActionTarget(c)))).ToList();
            // When no target is found the list holds null, and that list is replaced by an empty
            // one.
            var targets = new List<Targetable>() { top.MinBy(c => c.Distance(this)) };
            
            if (targets[0] == null)
            {
                targets = new();
            }
            if (Penetrate)
            {
                targets = top.ToList();
            }

            foreach (var target in targets)
            {
                if (Attacked.ContainsKey(target))
                {
                    Attacked[target]++;
                }
                else
                {
                    Attacked.Add(target, 1);
                }
                var atcCount = Attacked[target];
                // Each target is hit with a coefficient of 1 divided by its hit count, so its
                // first four hits use 1, 1/2, 1/3 and 1/4, and from the fifth hit on it is
                // skipped.
                if (atcCount < 5)
                {
                    float coef = 1.0f / atcCount;
                    foreach (var h in OnHit)
                    {
                        h.Apply(new ActionTarget(Attacker, Position) {Coef = coef }, new ActionTarget(target));
                    }
                    if (HitEffect != null)
                        Game.AddEvent(new EffectEvent(target.Name, Game.Frame, HitEffect, -1, Attacker.Position));
                    if (!Penetrate)
                        Complete = true;
                }
            }
        }
        if (Complete)
        {
            if (After >= 5)
            {
                Game.RemoveEntity(this);
            }
            After++;
            return;
        }

        // Within one step of the target point the arrow snaps onto it and completes, so any hit
        // happens on the next run.
        if (!Penetrate && (Position.DistanceSq(To) <= Speed * Speed))
        {
            Position = To;
            Game.AddEvent(new MoveEvent(Name, Game.Frame, Position, false));
            Complete = true;
            return;
        }
        Vector2 newvec = To - Position;
        newvec.Normalize();
        if (Penetrate)
            newvec = Dir;
        newvec *= Speed;
        
        Vector2Int newPos = Vector2Int.RoundToInt(Position + newvec);
        Game.AddEvent(new MoveEvent(Name, Game.Frame, newPos, false));
        Position = newPos;
        // Leaving the field by more than 50 units on any side removes the arrow.
        if (Position.x < -50 || Position.y < -50 || Position.x > Game.Config.Setting.Width + 50 || Position.y > Game.Config.Setting.Height + 50)
        {
            Game.RemoveEntity(this);
        }
    }
}
