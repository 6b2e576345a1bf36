/*
 * Moves a target from its position at start toward End over Duration frames, with the MoveType
 * choosing the path. Every step is clamped inside the arena and emits a matching move or teleport
 * event. A new MoveState supersedes an earlier one on the same target.
 */
using System;
using UnityEngine;

public class MoveState : State
{
    private Game Game;
    private Vector2Int Start;
    private Vector2Int End;
    private int StartFrame;
    private int Duration;
    private int Speed;
    private MoveType Type;
    private bool IsBlockAct = false;
    private bool CancelFromHit;

    public override bool IsEnd => Game.Frame >= StartFrame + Duration;
    public override bool IsCancelFromHit => CancelFromHit;
    public override bool BlockAct => IsBlockAct;

    public MoveState(Game game, Vector2Int end, int duration, int speed, MoveType type, bool isBlockAct = false, bool cancelFromHit = true)
    {
        Game = game;
        StartFrame = Game.Frame;
        End = end;
        Duration = duration;
        Speed = speed;
        Type = type;
        IsBlockAct = isBlockAct;
        CancelFromHit = cancelFromHit;
    }

    public override void OnStart(Targetable c)
    {
        // 기존 이동상태 제거
        var state = c.FindState<MoveState>();
        if (state != null && state != this)
        {
            // Zeroing Duration makes the old move end at the next RunState, and its OnEnd then
            // skips the StopEvent.
            state.Duration = 0;
        }

        Start = c.Position;
    }

    public override void Run(Targetable c)
    {
        // Counting from 1 makes the Run issued by AddState the first step.
        var diff = (Game.Frame - StartFrame) + 1;
        if (diff > Duration) return;
        var posDiff = End - Start;
        if (Type == MoveType.Dir)
        {
            var dir = new Vector2(posDiff.x, posDiff.y);
            dir.Normalize();
            // Near End the step shrinks to the remaining distance, but it stays between 3 and
            // Speed. For example, Speed 10 with 7 units left gives a step of 7.
            var speed = Mathf.Min(Mathf.Max(3, Mathf.FloorToInt(Vector2.Distance(End, c.Position))), Speed);
            c.Position = new Vector2Int((int)(c.Position.x + dir.x * speed), (int)(c.Position.y + dir.y * speed));
        }
        else if (Type == MoveType.ReverseDir)
        {
            var dir = new Vector2(-posDiff.x, -posDiff.y);
            dir.Normalize();
            c.Position = new Vector2Int((int)(c.Position.x + dir.x * Speed), (int)(c.Position.y + dir.y * Speed));
        }
        else if (Type == MoveType.Teleport || Type == MoveType.DirTeleport)
        {
            // The target stays at Start until the final step, then jumps to End.
            var pos = diff == Duration ? Start + posDiff : Start;
            c.Position = pos;
        }
        else
        {
            // Linear, with integer division per axis. Start (0,0), End (100,0) and Duration 4 give
            // x = 25, 50, 75, 100.
            var pos = Start + posDiff * diff / Duration;
            c.Position = pos;
        }

        var width = Game.Config.Setting.Width;
        var height = Game.Config.Setting.Height;
        var radius = Game.Config.Setting.Radius;
        c.Position.x = Mathf.Clamp(c.Position.x, radius, width - radius);
        c.Position.y = Mathf.Clamp(c.Position.y, radius, height - radius);


        // These four types send a MoveEvent flagged false. MoveAni flags it true, the teleport
        // types send a TeleportEvent, and any other type sends nothing.
        if (Type == MoveType.Move || Type == MoveType.Dir || Type == MoveType.ReverseDir || Type == MoveType.MoveToPos)
        {
            Game.AddEvent(new MoveEvent(c.Name, Game.Frame, c.Position, false));
            return;
        }
        else if (Type == MoveType.MoveAni)
        {
            Game.AddEvent(new MoveEvent(c.Name, Game.Frame, c.Position, true));
            return;
        }
        else if (Type == MoveType.Teleport || Type == MoveType.DirTeleport)
        {
            Game.AddEvent(new TeleportEvent(c.Name, Game.Frame, c.Position));
            return;
        }
    }

    public override void OnEnd(Targetable c)
    {
        if (Duration == 0) return;
        Game.AddEvent(new StopEvent(c.Name, Game.Frame));
    }
}
