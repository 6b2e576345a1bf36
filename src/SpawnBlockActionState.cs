/*
 * Blocks the holder's actions for a fixed number of frames from creation and has no other effect.
 */
using UnityEngine;

public class SpawnBlockActionState : State
{
    private Game Game;
    private int StartFrame;
    private int Duration;
    public override bool BlockAct { get { return true; } }

    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration; } }

    public SpawnBlockActionState(Game game, int duration)
    {
        Game = game;
        StartFrame = game.Frame;
        Duration = duration;
    }
}
