/*
 * Pairs one athlete's match stat with that athlete's ID, and Athlete resolves the ID through the
 * global store on each read.
 */
using System;
using ZeroFormatter;

[Serializable]
public class AthleteMatchStat
{
    public MatchStat Stat;
    public int AthleteID;

    public Athlete Athlete => Store.Global.Get<Athlete>(AthleteID);
}
