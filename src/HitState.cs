/*
 * Hit stun that blocks actions for a number of frames and cancels any state marked
 * cancel-from-hit.
 */
using UnityEngine;

public class HitState : State
{
    private Game Game;
    private int StartFrame;
    private int Duration;
    public override bool BlockAct { get { return true; } }

    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration; } }

    public HitState(Game game, int duration)
    {
        Game = game;
        StartFrame = game.Frame;
        Duration = duration;
    }

    public override void OnStart(Targetable c)
    {
        c.RemoveState(s => s.IsCancelFromHit);
        // A later hit adds its duration to the existing stun and ends at once, e.g. 10 then 6
        // frames make one 16-frame stun.
        var hitState = c.FindState<HitState>();
        if (hitState != null && hitState != this)
        {
            hitState.Duration += Duration;
            Duration = 0;
        }
    }
}
