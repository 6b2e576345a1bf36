/*
 * An aura that, on each Run, gives every live teammate within Range a one-frame DamageShareState
 * pointing back at the holder. The link therefore lapses as soon as the aura stops renewing it.
 * The aura ends after Duration frames unless it is permanent.
 */
using UnityEngine;


public class DamageShareApplyState : State
{
    public override bool IsPermanent { get { return Permanent; } }

    public override bool IsEnd { get { return !IsPermanent && Game.Frame >= StartFrame + Duration; } }

    private int Range;
    private float Ratio;
    private float Reducing;
    private bool Permanent;
    private int Duration;
    private Game Game;
    private int StartFrame;

    public DamageShareApplyState(Game game, int range, float ratio, float reducing, bool permanent, int duration)
	{
        Range = range;
        Ratio = ratio;
        Reducing = reducing;
        Permanent = permanent;
        Duration = duration;
        Game = game;
        StartFrame = game.Frame;
	}

    public override void Run(Targetable c) 
	{
        // The distance is compared with Range squared, e.g. Range 300 allows values up to 90000.
        var targets = c.Game.GetAllLiveEntity<Targetable>(target => target.Team == c.Team
            && !target.IsDead && target.Distance(c) <= Range * Range);
        foreach (var target in targets)
        {
            target.AddState(new DamageShareState(c, Ratio, Reducing, 1));
        }
    }
}
