/*
 * Spawns a timed area at a position that applies one randomly picked effect from its list at the
 * attacker and that position, first after Delay frames and then every Period frames, until
 * Duration ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectRunner : Entity
{
    public string RealID;
    public override string ID => RealID;
    public int Duration;
    private int Period;
    private int Delay;
    private int SpawnFrame;
    private Targetable Attacker;
    private List<ActionEffect> Acts;

    public EffectRunner(string realID, int duration, Targetable attacker, int delay, int period, Vector2Int position, List<ActionEffect> acts) : base(attacker.Game)
    {
        Attacker = attacker;
        Duration = duration;
        Acts = acts;
        RealID = realID;
        Delay = delay;
        Period = period;
        Position = position;
        SpawnFrame = Attacker.Game.Frame;
    }

    /// <summary>
    /// With spawn 100, duration 30, delay 5 and period 10, effects fire at 105, 115 and 125, the
    /// death event goes out at 130 and removal happens at frame 151.
    /// </summary>
    public override void Run()
    {
        if (SpawnFrame + Duration < Game.Frame)
        {
            if (SpawnFrame + Duration + 20 < Game.Frame)
            {
                Game.RemoveEntity(this);
            }
            return;
        }
        else if (SpawnFrame + Duration == Game.Frame)
        {
            Game.AddEvent(new DeathEvent(Name, Game.Frame));
            return;
        }

        if (Game.Frame >= SpawnFrame + Delay && (Game.Frame - SpawnFrame - Delay) % Period == 0)
        {
            Acts[Game.Random.Range(0, Acts.Count - 1)].Apply(new ActionTarget(Attacker, Position), new ActionTarget(null, Vector2Int.zero));
        }
    }
}
