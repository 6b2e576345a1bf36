/*
 * Lowers HealedMult by 30 for a set time. A second thorn state adds its duration to the existing
 * one and ends at once.
 */
using UnityEngine;

public class ThornState : AddStatState
{
    public ThornState(Game game, int duration)
        : base(game, duration, false, new StatBuff { HealedMult = -30 }, null)
    {
    }

    public override void OnStart(Targetable c)
    {
        var thornState = c.FindState<ThornState>();
        if (thornState != null && thornState != this)
        {
            thornState.Duration += Duration;
            Duration = 0;
        }
    }
}
