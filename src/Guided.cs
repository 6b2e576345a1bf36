/*
 * Steers a projectile toward either a fixed position or a live target's current position, moving
 * by Speed each frame. Once it is within one step, it is removed and applies its hit effects from
 * the arrival point. It then reports a hit effect tied either to the target or to the position. A
 * projectile aimed at a unit is removed without any effect if that target dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Guided : Projectile
{
    public int Speed;
    public string RealID;
    public override string ID => RealID;
    private ActionTarget Target;
    private List<ActionEffect> OnHit;
    private string HitEffect;
    private bool ByPos;
    public Guided(string realID, string hitEffect, int speed, Vector2Int position, Targetable attacker, ActionTarget target, List<ActionEffect> onHit, bool byPos) : base(attacker)
    {
        HitEffect = hitEffect;

        Speed = speed;
        Position = position;
        Target = target;
        OnHit = onHit;
        RealID = realID;
        ByPos = byPos;
    }
    public override void Run()
    {
        if (!ByPos && Target.Target.IsDead)
        {
            Game.RemoveEntity(this);
            return;
        }
        Vector2Int to = ByPos ? Target.Position : Target.Target.Position;
        // The check compares the squared distance with Speed squared. Removal comes before the
        // effects in the same run.
        if (Position.DistanceSq(to) <= Speed * Speed)
        {
            Game.RemoveEntity(this);

            foreach (var h in OnHit)
            {
                h.Apply(new ActionTarget(Attacker, to), Target);
            }
            if (HitEffect != null)
            {
                if (!ByPos)
                    Game.AddEvent(new EffectEvent(Target.Target.Name, Game.Frame, HitEffect, -1, Attacker.Position));
                else
                    Game.AddEvent(new PosEffectEvent(Target.Target.Name, Game.Frame, HitEffect, -1, Attacker.Position, to));
            }
            return;
        }
        Vector2 newvec = to - Position;
        newvec.Normalize();
        newvec *= Speed;
        Vector2Int newPos = Vector2Int.RoundToInt(Position + newvec);
        Game.AddEvent(new MoveEvent(Name, Game.Frame, newPos, false));
        Position = newPos;
    }
}
