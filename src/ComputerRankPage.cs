/*
 * Shows team 0's current competition either as a team standing or as personal kill and assist
 * rankings. Start binds the triggers and fills every panel once. OnEnable picks the view from
 * ViewTeamRank, switches the indicators and panels, and then either rebuilds the tournament
 * bracket or league table or refreshes both stat lists. ToggleRank flips that flag and reruns
 * OnEnable. Start and OnEnable each reread the competition from Store.Global.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZeroFormatter;

public class ComputerRankPage : MonoBehaviour
{
    public InputHandler Input;
    public GameObject Tournament;
    public GameObject League;
    public GameObject Rank;
    public SelectIndicator TeamRankIndicator;
    public SelectIndicator PersonalRankIndicator;

    [Header("Tournament")]
    public Text TournamentName;
    public Text Winner;
    public List<ComputerRankTeam> Teams;
    public List<ComputerRankMatch> Matches16;
    public List<ComputerRankMatch> Matches8;
    public List<ComputerRankMatch> Matches4;
    public List<ComputerRankMatch> Matches2;

    [Header("League")]
    public TMPro.TextMeshProUGUI LeagueName;
    public List<LeagueTeamSlot> LeagueTeams;

    [Header("Stats")]
    public StatRankList KillRank;
    public StatRankList AssistRank;

    private bool ViewTeamRank = true;

    private void Start()
    {
        // Both triggers call the same toggle, so either one switches between the team and personal
        // views.
        Input.BindButton(ButtonType.LT, 0, ToggleRank);
        Input.BindButton(ButtonType.RT, 0, ToggleRank);

        var competition = Store.Global.Get<TeamInfo>(0).Participating;
        if (competition is Tournament)
            InitTournament(competition as Tournament);

        if (competition is League)
            InitLeague(competition as League);

        KillRank.Init(competition);
        AssistRank.Init(competition);
    }

    private void ToggleRank()
    {

        ViewTeamRank = !ViewTeamRank;
        // Calling OnEnable directly redraws the newly chosen view without disabling and
        // re-enabling the object.
        OnEnable();
    }

    /// <summary>
    /// Unity runs this on every enable, and on the first one it runs before Start, so the first
    /// display builds the panels here and again in Start.
    /// </summary>
    private void OnEnable()
    {

        var competition = Store.Global.Get<TeamInfo>(0).Participating;
        if (ViewTeamRank)
        {
            this.TeamRankIndicator.Focus(true);
            this.PersonalRankIndicator.Focus(false);
            this.Rank.SetActive(false);

            if (competition is Tournament)
                InitTournament(competition as Tournament);

            if (competition is League)
                InitLeague(competition as League);

        }
        else
        {
            KillRank.Init(competition);
            AssistRank.Init(competition);
            this.TeamRankIndicator.Focus(false);
            this.PersonalRankIndicator.Focus(true);
            this.Rank.SetActive(true);
            this.League.SetActive(false);
            this.Tournament.SetActive(false);
        }
    }

    private void InitLeague(League league)
    {
        this.Tournament.SetActive(false);
        this.League.SetActive(true);

        LeagueName.text = I18n.Info.Table.Get(league.Info.Name);

        // Copying leaves league.MatchResults in its stored order; the ascending sort followed by
        // Reverse puts the best result first.
        var rank = new List<MatchResult>(league.MatchResults);
        rank.Sort();
        rank.Reverse();

        int rankCount = 1;
        for (int i = 0; i < rank.Count; i++)
        {
            // LeagueTeams needs at least as many slots as there are results, or this indexing
            // throws.
            this.LeagueTeams[i].gameObject.SetActive(true);

            // 如果不是第一名但排位相同，則設置相同位次
            if (i > 0 && rank[i].CompareTo(rank[i - 1]) <= -1)
            {
                rankCount += 1;
            }

            // Find returns null when no team has this NameKey, and LeagueTeamSlot.Init reads
            // team.Name, so every result needs a matching team.
            var teamInfo = league.Teams.Find(t => t.NameKey == rank[i].Name);
            LeagueTeams[i].Init(rankCount, rank[i], teamInfo);
        }

        for (int i = rank.Count; i < LeagueTeams.Count; i++)
            this.LeagueTeams[i].gameObject.SetActive(false);
    }

    private void InitTournament(Tournament tournament)
    {
        this.Tournament.SetActive(true);
        this.League.SetActive(false);


        // init team
        for (int i = 0; i < Teams.Count; i++)
        {
            // Team slots follow the first-round order in TeamOrder[0], and Matches[0] to
            // Matches[3] feed the four bracket lists in round order.
            Teams[i].Init(tournament.TeamOrder[0][i]);
        }

        for (int i = 0; i < Matches16.Count; i++)
        {
            Matches16[i].Init(tournament.Matches[0][i]);
        }

        for (int i = 0; i < Matches8.Count; i++)
        {
            Matches8[i].Init(tournament.Matches[1][i]);
        }

        for (int i = 0; i < Matches4.Count; i++)
        {
            Matches4[i].Init(tournament.Matches[2][i]);
        }

        for (int i = 0; i < Matches2.Count; i++)
        {
            Matches2[i].Init(tournament.Matches[3][i]);
        }

        TournamentName.text = tournament.Info.Name;
        // The winner text is filled from the first match of Matches[3] only when that match's
        // IsPlaying is true; otherwise it is cleared.
        if (!tournament.Matches[3][0].IsPlaying)
        {
            Winner.text = "";
        }
        else
        {
            Winner.text = tournament.Matches[3][0].Winner.Name;
        }
    }
}
