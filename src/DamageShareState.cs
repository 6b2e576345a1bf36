/*
 * Holds a link to the Sharing entity plus a ratio and a reduction that other code reads; it has no
 * behaviour of its own and expires Duration frames after it is made.
 */
using UnityEngine;

public class DamageShareState : State
{
    private Game Game;
    private int StartFrame;
    private int Duration;
    public Targetable Sharing;
    public float Ratio;
    public float Reducing;
    
    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration; } }

    public DamageShareState(Targetable sharing,float ratio,float reducing ,int duration)
    {
        Sharing = sharing;
        Game = sharing.Game;
        StartFrame = Game.Frame;
		Duration = duration;
        Ratio = ratio;
        Reducing = reducing;
    }
}
