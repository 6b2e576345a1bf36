/*
 * Makes the holder run by itself toward the living enemy with the lowest defence point, computed
 * from HP and defence. It blocks other actions and applies a buff with a move speed bonus and
 * no-target set. The target is chosen again on every Run. The holder waits while it cannot move or
 * another state blocks actions. The state ends when no living enemy remains or the holder comes
 * within 20 units, and SpecialRun flag events mark its start and end.
 */
using System.Linq;
using UnityEngine;

public class TargetMoveState : AddStatState
{
    private bool IsDone;
    private readonly Actionable Self;
    public override bool BlockAct { get { return true; } }

    public override bool IsEnd { get { return IsDone; } }

    /// <summary>
    /// IsEnd reads only IsDone, so the duration given here never ends the state.
    /// </summary>
    public TargetMoveState(Actionable self, int moveSpeedBuff) : base(self.Game, 999999, false,
        new StatBuff { NoTarget = true, MoveSpeed = moveSpeedBuff }, "")
    {
        Self = self;
    }

    public override void OnStart(Targetable c)
    {
        base.OnStart(c);
        Game.AddEvent(new FlagEvent(Self.Name, Game.Frame, "SpecialRun", true));
    }

    public override void Run(Targetable c)
    {
        var othStates = Self.FindAllState<State>(s => s != this && s.BlockAct);
        if (!Self.CanMove || othStates.Count > 0)
            return;

        var nowPos = Self.Position;
        var moveSpeed = Self.Actions.Find(a => a.Action.Name == "Move").Get<MoveEffect>().Speed;
        // Speed is the move action's speed plus a flat bonus, scaled by a percent and kept at
        // least 1, e.g. (40 + 10) × 120 / 100 = 60.
        moveSpeed = Mathf.Max(1, (moveSpeed + Self.MoveSpeed) * (100 + Self.MoveSpeedMult) / 100);
        var target = Self.Enemies.FindAll(t => !t.IsDead).MinBy(t => Formula.DefencePoint(t.Hp, t.Defence));
        if (target == null)
        {
            IsDone = true;
            return;
        }
        if (Self.Position.DistanceSq(target.Position) <= 20 * 20)
        {
            IsDone = true;
            return;
        }

        Vector2Int relPos = target.Position - nowPos;
        Vector2 unitVec = new Vector2(relPos.x, relPos.y);
        unitVec.Normalize();

        // Each step covers moveSpeed units along the unit vector, and the coordinates are
        // truncated toward zero.
        c.Position = new Vector2Int((int)(c.Position.x + unitVec.x * moveSpeed), (int)(c.Position.y + unitVec.y * moveSpeed));

        Self.Game.AddEvent(new MoveEvent(c.Name, Game.Frame, c.Position, true));



    }

    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        Game.AddEvent(new FlagEvent(Self.Name, Game.Frame, "SpecialRun", false));
    }
}
