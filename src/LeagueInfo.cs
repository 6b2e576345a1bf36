/*
 * Builds a League rather than a base Competition, using the same copied team list and Init call.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LeagueInfo : CompetitionInfo
{
    public override Competition CreateCompetition(int season)
    {
        var competition = new League
        {
            Info = this,
            Teams = new List<TeamInfo>(Teams),
            Season = season,
        };
        competition.Init();
        return competition;
    }
}
