/*
 * Drives a champion toward a goal entity each frame as a movement-boosting state, and marks the
 * run with paired SpecialRun flag events. The state finishes only on arrival, and only then does
 * it invoke the end callback.
 */
using UnityEngine;

public class BatMoveState : AddStatState
{
    public delegate void OnEndFunc();
    public BatMoveState(Champion vampire, Entity goal, OnEndFunc onEnd) : base(vampire.Game, 999999, false, new StatBuff { MoveSpeed = 2, NoTarget = true }, "")
    {
        Vampire = vampire;
        Goal = goal;
        End = onEnd;
    }

    private bool IsDone;
    private Entity Goal;
    private readonly OnEndFunc End;
    private Champion Vampire;
    public override bool BlockAct => false;

    public override bool IsEnd => IsDone;

    public override void OnStart(Targetable c)
    {
        base.OnStart(c);
        Game.AddEvent(new FlagEvent(Vampire.Name, Game.Frame, "SpecialRun", true));
    }

    public override void Run(Targetable c)
    {
        // Any blocking state other than VampireState freezes the flight for this frame without
        // ending it.
        var disablingSummons = Vampire.FindAllState<State>(s => s is not VampireState && s.BlockAct);
        if (!Vampire.CanMove || disablingSummons.Count > 0) return;

        var pos = Vampire.Position;
        var stat = Vampire.FindState<VampireState>();
        int speed = stat.BatMoveSpeed;
        // Example: BatMoveSpeed 10, MoveSpeed 5 and MoveSpeedMult 20 give 15 * 120 / 100 = 18
        // units per frame. The step is never less than 1.
        speed = Mathf.Max(1, (speed + Vampire.MoveSpeed) * (100 + Vampire.MoveSpeedMult) / 100);

        // A squared distance of 400 means arrival within 20 units.
        if (Vector2IntExt.DistanceSq(pos, Goal.Position) <= 400)
        {
            IsDone = true;
            return;
        }

        var dir = Goal.Position - pos;
        var dirF = new Vector2(dir.x, dir.y);
        dirF.Normalize();

        c.Position = new Vector2Int((int)(c.Position.x + dirF.x * speed), (int)(c.Position.y + dirF.y * speed));
        Vampire.Game.AddEvent(new MoveEvent(c.Name, Game.Frame, c.Position, true));
    }

    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        Game.AddEvent(new FlagEvent(Vampire.Name, Game.Frame, "SpecialRun", false));
        // If the state is removed before arrival, IsDone stays false and the callback is skipped.
        if (IsEnd)
        {
            End();
        }
    }
}
