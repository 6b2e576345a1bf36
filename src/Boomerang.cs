/*
 * Flies a boomerang from its attacker out to a target point and back, and applies hit effects to
 * nearby enemies on even frames along the way. The outward leg is either a straight line or a half
 * circle whose diameter runs from the start to the target point. Reaching the far end switches to
 * the return phase. On return it may pause for a number of frames first, then it homes in on the
 * attacker's current position and is removed on arrival.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Boomerang : Projectile
{
    private string RealID;
    public int Speed;
    private Vector2Int To;
    private Vector2Int Start;
    private List<ActionEffect> OnHit;
    private int Attacked;
    private bool IsReturn;
    private bool CircleMove;
    private float StartAngle;
    private float Angle;
    private int StopTime;
    private readonly int DamageRange;

    public override string ID => RealID;

    public Boomerang(string realID, int speed, Targetable attacker, Vector2Int to, List<ActionEffect> onHit, bool circleMove, int stopTime, int damageRange) : base(attacker)
    {
        RealID = realID;
        Speed = speed;
        To = to;
        OnHit = onHit;
        CircleMove = circleMove;

        Start = attacker.Position;
        StopTime = stopTime;
        DamageRange = damageRange;

        Vector2 center = Vector2.Lerp(Start, To, 0.5f);

        var dX = Start.x - center.x;
        var dY = Start.y - center.y;
        // StartAngle is the angle of the start point as seen from the midpoint, so the half-circle
        // path begins at the attacker.
        StartAngle = Mathf.Atan2(dY, dX);
    }
    public override void Run()
    {
        CheckAttack();
        Move();
    }
    private void CheckAttack()
    {
        if (Game.Frame % 2 != 0) return;
        {
            var targets = Game.GetAllLiveEntity<Targetable>(c => c.CanTarget && c.Team != Attacker.Team && !c.IsDead && c.Distance(this) <= DamageRange * DamageRange).ToList();
            foreach (var target in targets)
            {
                Attacked++;
                // Attacked counts hits across all targets rather than per target, so the
                // coefficient falls to 1, 1/4, 1/7 and so on with each hit.
                float coef = 1.0f / (3 * Attacked - 2);
                foreach (var h in OnHit)
                {
                    h.Apply(new ActionTarget(Attacker, Position){Coef = coef }, new ActionTarget(target));
                }
            }
        }
    }
    private void Move()
    {
        // The pause runs only after the return has begun, and the Stop flag is set to false when
        // the pause ends.
        if (IsReturn && StopTime > 0)
        {
            StopTime--;
            if (StopTime == 0)
                Game.AddEvent(new FlagEvent(Name, Game.Frame, "Stop", false));
            return;
        }
        if (CircleMove && !IsReturn)
        {
            MoveByCircle();
            return;
        }
        Vector2 newvec = IsReturn ? Attacker.Position - Position : To - Position;
        newvec.Normalize();
        newvec *= Speed;
        Vector2Int newPos = Vector2Int.RoundToInt(Position + newvec);
        Game.AddEvent(new MoveEvent(Name, Game.Frame, newPos, false));
        Position = newPos;
        // Both checks run in the same step, so a very short throw can switch to return and be
        // removed at once if the attacker is also within one step.
        if (!IsReturn && Position.DistanceSq(To) <= Speed * Speed)
        {
            ToReturnPhase();
        }
        if (IsReturn && Position.DistanceSq(Attacker.Position) <= Speed * Speed)
        {
            Game.RemoveEntity(this);
            return;
        }
    }

    private void ToReturnPhase()
    {
        IsReturn = true;
        Game.AddEvent(new FlagEvent(Name, Game.Frame, "Stop", true));
    }

    private void MoveByCircle()
    {
        var center = Vector2.Lerp(Start, To, 0.5f);
        float r = Vector2.Distance(center, Start);
        // Each step covers an arc length equal to Speed, so the angle grows by Speed/r radians and
        // is capped at pi, the far end of the diameter. For example, r 100 and speed 10 give 0.1
        // rad, about 32 steps.
        float deltaAngle = Speed / r;
        Angle = Mathf.Min(Angle + deltaAngle, Mathf.PI);
        var newPos = new Vector2(center.x + r * Mathf.Cos(Angle + StartAngle), center.y + r * Mathf.Sin(Angle + StartAngle));
        if (Angle == Mathf.PI)
        {
            ToReturnPhase();
        }
        Vector2Int newPosInt = Vector2Int.RoundToInt(newPos);
        Game.AddEvent(new MoveEvent(Name, Game.Frame, newPosInt, false));
        Position = newPosInt;
    }
}
