/*
 * Drives a boomerang through the phases kept in Phase: out to a point on a circle around the
 * attacker, a wait, an orbit that applies hit effects on even frames, another wait, and a return
 * to the attacker, where it is removed. The orbit lasts Duration steps. If the attacker dies in
 * phases 0 to 2, the boomerang jumps straight to the final wait. The circle is centred on the
 * attacker's current position, so the path follows the attacker as it moves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UltBoomerang : Projectile
{
    private string RealID;
    private int Speed;
    private int MoveRadius;
    private int Duration;
    private List<ActionEffect> OnHit;
    private float Angle;
    private readonly int DamageRange;
    public override string ID => RealID;
    private int Phase = 0; // 0 => move until arrive on circle, 1 => stop moving and wait, 2 => move by circle and give damage, 3 => stop and wait, 4 => move to champion and vanish
    private int Stop;

    public UltBoomerang(string realID, int speed, int radius, int duration, float angle, Targetable attacker, List<ActionEffect> onHit, int damageRange) : base(attacker)
    {
        RealID = realID;
        Speed = speed;
        Angle = angle;
        OnHit = onHit;
        DamageRange = damageRange;
        MoveRadius = radius;
        Duration = duration;
    }
    public override void Run()
    {
        if (Phase == 2)
            CheckAttack();
        Move();
    }
    private void CheckAttack()
    {
        if (Game.Frame % 2 != 0) return;
        {
            
            // No coefficient is set here, so repeated hits are not scaled down by the hit count.
            var targets = Game.GetAllLiveEntity<Targetable>(c => c.CanTarget && c.Team != Attacker.Team && !c.IsDead && c.Distance(this) <= DamageRange * DamageRange).ToList();
            foreach (var target in targets)
            {
                foreach (var h in OnHit)
                {
                    h.Apply(new ActionTarget(Attacker, Position), new ActionTarget(target));
                }
            }
        }
    }
    private void Move()
    {
        if (Phase < 3)
        {
            // Either Duration running out or the attacker dying before phase 3 starts the
            // five-frame wait and sets the Stop flag to false.
            if (Duration == 0 || Attacker.IsDead)
            {
                Phase = 3;
                Game.AddEvent(new FlagEvent(Name, Game.Frame, "Stop", false));
                Stop = 5;
            }
        }
        if (Phase == 0)
        {
            // The entry point lies MoveRadius away from the attacker along Angle, and coming
            // within one step of it snaps the boomerang onto it and starts a five-frame wait.
            var dest = Attacker.Position + MoveRadius * new Vector2(Mathf.Cos(Angle), Mathf.Sin(Angle));

            if (Vector2.Distance(dest, Position) <= Speed)
            {
                Position = Vector2Int.RoundToInt(dest);
                Phase = 1;
                Stop = 5;
            }
            else
            {
                var dir = dest - Position;
                dir.Normalize();
                Position += Vector2Int.RoundToInt(dir * Speed);
            }
            Game.AddEvent(new MoveEvent(Name, Game.Frame, Position, false)); 
            return;
        }
        if (Phase == 1)
        {
            Stop--;
            if (Stop == 0)
            {
                Phase = 2;
                Game.AddEvent(new FlagEvent(Name, Game.Frame, "Stop", true));
            }
            return;
        }
        if (Phase == 2)
        {
            // Each step covers an arc length equal to Speed, so the angle grows by
            // Speed/MoveRadius radians. For example, speed 10 on radius 100 adds 0.1 rad, about 63
            // steps per full turn.
            float deltaAngle = (float)Speed / MoveRadius;
            Angle += deltaAngle;

            var dest = MoveRadius * new Vector2(Mathf.Cos(Angle), Mathf.Sin(Angle));
            Position = Vector2Int.RoundToInt(Attacker.Position + dest);
            Game.AddEvent(new MoveEvent(Name, Game.Frame, Position, false));

            // Duration counts orbit steps, and reaching zero is caught at the start of the next
            // Move.
            Duration--;
            return;
        }
        if (Phase == 3)
        {
            Stop--;
            if (Stop == 0)
            {
                Phase = 4;
            }
            return;
        }

        {
            // The final phase homes in on the attacker's current position by Speed each step and
            // removes the boomerang once it is within one step.
            Vector2Int dest = Attacker.Position;
            if (Vector2.Distance(dest, Position) <= Speed)
            {
                Game.RemoveEntity(this);
                return;
            }
            Vector2 dir = dest - Position;
            dir.Normalize();
            Position += Vector2Int.RoundToInt(dir * Speed);
            Game.AddEvent(new MoveEvent(Name, Game.Frame, Position, false));
            return;
        }
    }
}
