/*
 * Records the taunting Target for other code to read and expires a set number of frames after
 * creation; it has no behaviour of its own.
 */
using UnityEngine;

public class TauntState : State
{
    public Targetable Target;

    private Game Game;
    private int StartFrame;
    private int Duration;

    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration; } }

    public TauntState(Targetable target,int duration)
    {
        Game = target.Game;
        Target = target;
        StartFrame = Game.Frame;
        Duration = duration;
    }

    

}
