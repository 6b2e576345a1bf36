/*
 * Blocks the holder's actions for a fixed number of frames and cancels any state marked
 * cancel-from-hit.
 */
using UnityEngine;

public class AirborneState : State
{
    private Game Game;
    private int StartFrame;
    private int Duration;
    public override bool BlockAct { get { return true; } }

    public override bool IsEnd { get {return Game.Frame >= StartFrame + Duration; } }

    public AirborneState(Game game, int duration)
    {
        Game = game;
        StartFrame = game.Frame;
        Duration = duration;
    }

    public override void OnStart(Targetable c)
    {
        c.RemoveState(s => s.IsCancelFromHit);
        // Adds this duration to an older airborne state and sets its own to zero, so repeated
        // launches lengthen one state and the new one ends at once.
        var airborneState = c.FindState<AirborneState>();
        if (airborneState != null && airborneState != this)
        {
            airborneState.Duration += Duration;
            Duration = 0;
        }
    }
}
