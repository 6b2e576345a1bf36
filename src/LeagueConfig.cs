/*
 * Builds a runtime league from the asset with at most ten teams: the player's team first when
 * asked for, then teams created from the configured list in order. The league copies this tier's
 * name, level, bases, sponsor range, count and ban-pick depth, is added to Store.Global and is
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LeagueConfig", menuName = "Config/LeagueConfig")]
public class LeagueConfig : CompetitionConfig
{
    public RangeInfo SponserRange;
    public RangeInfo SponserMaterialRange;
    public List<SponserConditionConfigData> SponserCondition;

    public LeagueInfo CreateLeage(bool withPlayerTeam)
    {
        var teams = new List<TeamInfo>();
        if(withPlayerTeam)
        {
            teams.Add(Store.Global.Get<TeamInfo>());
        }
        foreach(var team in Teams)
        {
            if(teams.Count == 10)
            {
                break;
            }
            var temp = team.CreateTeam();
            // A configured team that shares the player's symbol gets SpareSymbol and SpareName
            // instead. With the player included and 12 configured teams, the league holds the
            // player's team and the first nine configured teams.
            if(team.Symbol == Store.Global.Get<TeamInfo>().Symbol)
            {
                temp.Symbol = SpareSymbol;
                temp.NameKey = SpareName;
            }
            teams.Add(temp);
        }
        var league = new LeagueInfo
        {
            Name = this.Name,
            Teams = teams,
            Level = this.Level,
            GoldBase = this.GoldBase,
            MaterialBase = this.MaterialBase,
            Sponser = this.SponserRange,
            MaxFirstCount = this.MaxCount,
            BanpickDepth = this.BanpickDepth
        };
        Store.Global.Add(league);
        return league;
    }
}
