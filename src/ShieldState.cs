/*
 * A stat buff that also holds a shield amount and ends at the base timeout or when the amount
 * reaches zero. Shield is public so other code can drain it. The add event reports the full
 * amount, while the remove event on end reports only what is left.
 */
using UnityEngine;

public class ShieldState : AddStatState
{
    public int Shield;

    public override bool IsEnd 
    { 
        get 
        { 
            return base.IsEnd || Shield <= 0;
        } 
    }

    public override string ToString()
    {
        return string.Format("{0}, Shield = {1}", base.ToString(), Shield);
    }

    public ShieldState(Game game, int duration, StatBuff buff, int shield) : base(game, duration, false, buff, null)
    {
        Shield = shield;
    }

    public override void OnStart(Targetable c)
    {
        base.OnStart(c);
        c.Game.AddEvent(new AddShieldEvent(c.Name, c.Game.Frame, Shield));
    }

    public override void OnEnd(Targetable c)
    {
        base.OnEnd(c);
        if (Shield > 0)
            c.Game.AddEvent(new RemoveShieldEvent(c.Name, c.Game.Frame, Shield));
    }
}
