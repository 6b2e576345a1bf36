/*
 * Builds a tournament's teams from the inherited team configs. It then assembles a TournamentInfo
 * from four seed groups and registers it in the global store.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentConfig", menuName = "Config/TournamentConfig")]
public class TournamentConfig : CompetitionConfig
{
    public List<TeamInfo> CreateTeams()
    {
        List<TeamInfo> teams = new List<TeamInfo>();
        
        foreach (TeamConfig config in Teams)
        {
            TeamInfo team = config.CreateTeam();

            // A team sharing the symbol of the TeamInfo returned by Store.Global.Get is given
            // SpareSymbol and SpareName to set it apart.
            if ((config.Symbol) == Store.Global.Get<TeamInfo>().Symbol)
            {
                team.Symbol = SpareSymbol;
                team.NameKey = SpareName;
            }

            teams.Add(team);
        }

        return teams;
    }

    public TournamentInfo CreateTournament(List<TeamInfo> seed1, List<TeamInfo> seed2, List<TeamInfo> seed3, List<TeamInfo> seed4)
    {
        // Seed groups are joined in order 1 to 4 into Teams, and each group is also kept on its
        // own.
        List<TeamInfo> teams = new List<TeamInfo>();
        teams.AddRange(seed1);
        teams.AddRange(seed2);
        teams.AddRange(seed3);
        teams.AddRange(seed4);

        TournamentInfo tournament = new TournamentInfo()
        {
            Name = Name,
            Teams = teams,
            GoldBase = GoldBase,
            MaterialBase = MaterialBase,
            MaxFirstCount = MaxCount,
            BanpickDepth = BanpickDepth,
            Level = Level,
            Seed1 = seed1,
            Seed2 = seed2,
            Seed3 = seed3,
            Seed4 = seed4,
        };

        Store.Global.Add<TournamentInfo>(tournament);
        return tournament;
    }
}
