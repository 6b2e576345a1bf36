/*
 * Pushes the holder by a fixed step each frame while blocking its actions, and cancels any
 * cancellable state on start. Movement runs only during the first MoveDuration frames, while the
 * state lasts Duration frames.
 */
using UnityEngine;

public class ForceMoveState : State
{
    private Game Game;
    private int StartFrame;
    private int Duration;
    private int MoveDuration;
    private Vector2Int Speed;
    public override bool BlockAct { get { return true; } }

    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration;} }

    public ForceMoveState(Game game, int moveDuration, int duration, Vector2Int speed)
    {
        Game = game;
        StartFrame = game.Frame;
        MoveDuration = moveDuration;
        Duration = duration;
        Speed = speed;
    }

    public override void OnStart(Targetable c)
    {
        c.RemoveState(s => s.IsCancelFromHit);
    }

    public override void Run(Targetable c) {
        // After MoveDuration the holder stays in place, but a move event still goes out on every
        // Run.
        if (Game.Frame <= StartFrame + MoveDuration)
            c.Position += Speed;
        Game.AddEvent(new MoveEvent(c.Name, Game.Frame, c.Position, false));
    }


}
