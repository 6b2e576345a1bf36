/*
 * Runs a callback once, exactly Delay frames after creation, and is removed on the frame after
 * that.
 */
using UnityEngine;

public class DelayedApplyState : State
{
    public delegate void ActFunc();
    public DelayedApplyState(int delay, Game game, ActFunc act)
    {
        Delay = delay;
        Game = game;
        Act = act;
        StartFrame = game.Frame;
    }

    public DelayedApplyState(int delay, Game game, bool cancelFromHit, ActFunc act) : this(delay, game, act)
    {
        CancelFromHit = cancelFromHit;
    }

    public override bool IsCancelFromHit => CancelFromHit;
    /// <summary>
    /// Defaults to true; the four-argument constructor overrides it after chaining.
    /// </summary>
    private bool CancelFromHit = true;
    private int Delay;
    private int StartFrame;
    private ActFunc Act;
    private Game Game;

    public override bool IsEnd => Game.Frame > StartFrame + Delay;

    public override void Run(Targetable c)
    {
        // The check is exact equality, so if the state is removed by a hit before that frame, the
        // callback never runs.
        if (Game.Frame == StartFrame + Delay)
        {
            Act();
        }
    }
}
