/*
 * A periodic effect that ticks every Period frames after a start delay, applying its effects from
 * the source to a fixed target or else to the owner. It expires a fixed number of frames after
 * creation, unless it is permanent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeState : State, IIconState
{
    public string Identifier = null;
    private Game Game;
    private int StartFrame;
    private int Period;
    private int Duration;
    private int StartDelay;
    private Targetable From;
    private List<ActionEffect> Effects;
    public bool CancelFromHit = false;
    private Targetable To;
    private bool Permanent = false;
    private readonly string BuffIcon;

    /// <summary>
    /// Subtracting StartDelay makes the lifetime count from creation. For example, delay 5,
    /// duration 20 and period 5 tick at +5, +10 and +15, and the state ends at +20.
    /// </summary>
    public override bool IsEnd => !Permanent && Game.Frame >= StartFrame + Duration - StartDelay;
    public override bool IsCancelFromHit => CancelFromHit;
    public override bool IsPermanent => Permanent;
    public string Icon => BuffIcon;

    public TimeState(string identifier, Targetable from, Targetable to, bool cancelFromHit, int startDelay, int duration, int period, List<ActionEffect> effects, string icon, bool isPermanent)
    {
        Identifier = identifier;
        From = from;
        // A null To makes each tick target whichever unit runs the state.
        To = to;
        Game = From.Game;
        StartFrame = Game.Frame + startDelay;
        StartDelay = startDelay;
        Duration = duration;
        Period = period;
        Effects = effects;
        CancelFromHit = cancelFromHit;
        BuffIcon = icon;
        Permanent = isPermanent;
    }

    public override void Run(Targetable c)
    {
        if (c.IsDead) return;
        base.Run(c);
        var diff = (Game.Frame - StartFrame);
        // Frames before the delay give a negative diff and are skipped.
        if (diff % Period != 0 || diff < 0) return;

        foreach (var e in Effects)
        {
            e.Apply(new ActionTarget(From), new ActionTarget(To ?? c));
        }
    }
}
