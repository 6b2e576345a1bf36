/*
 * Stores the scores and per-player stats of both sides of a scrim.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class ScrimStat : Savable
{
    public int BlueScore;
    public int RedScore;
    public List<MatchStat> BlueStat = new List<MatchStat>();
    public List<MatchStat> RedStat = new List<MatchStat>();
}
