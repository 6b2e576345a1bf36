using System;
using System.Collections.Generic;

[Serializable]
public class TournamentInfo : CompetitionInfo
{
    /// <summary> Four pots of four teams, strongest first. </summary>
    [ReferenceList] public List<TeamInfo> Seed1;
    [ReferenceList] public List<TeamInfo> Seed2;
    [ReferenceList] public List<TeamInfo> Seed3;
    [ReferenceList] public List<TeamInfo> Seed4;

    /// <summary>
    /// Same setup as the base method but creates a Tournament, so its bracket applies.
    /// </summary>
    public override Competition CreateCompetition(int season)
    {
        var competition = new Tournament
        {
            Info = this,
            Teams = new List<TeamInfo>(Teams),
            Season = season,
        };
        competition.Init();
        return competition;
    }
}
