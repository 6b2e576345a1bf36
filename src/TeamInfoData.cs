/*
 * Team stat screens. A list panel orders teams by match result, and choosing one opens a team
 * panel that switches with LT or RT between its athletes and its games in the current season, in
 * reversed query order. Each team row shows its record and up to three champions it picked or
 * banned most this season, counted from GameStat records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Detail view for one team; Init must run before either tab opener, since both read Team.
/// </summary>
public class TeamPanel : MonoBehaviour
{
    public TeamLogoConfig Config;
    public Image Logo;
    public Text Name;
    public GameObject Athletes;
    public GameObject Matches;

    public ListView AthleteView;
    public ListView MatchView;

    public GameObject AthletePrefab;
    public GameObject MatchPrefab;

    public SelectIndicator AthleteIndicator;
    public SelectIndicator MatchIndicator;

    public GameObject Scroll;

    public AthleteStatPanel StatPanel;

    public InputHandler Input;

    [NonSerialized()]
    private TeamInfo Team;

    public void Start()
    {
        // LT and RT switch tabs only while this panel's canvas group is on top of the focus stack.
        Input.BindButton(ButtonType.LT, h => Syvovan.UI.FocusStack.Top == GetComponent<CanvasGroup>(), ChangePanel);
        Input.BindButton(ButtonType.RT, h => Syvovan.UI.FocusStack.Top == GetComponent<CanvasGroup>(), ChangePanel);
        // The right stick value is only stored here; Update turns it into list moves.
        Input.BindAxis(AxisType.RNav, 0, OnRNav);
    }

    private void ChangePanel()
    {
        if (Athletes.gameObject.activeSelf) OpenMatches();
        else OpenAthletes();
    }
    
    /// <summary>
    /// Update reads this every frame, so a stick held past 0.5 moves the match list once per frame.
    /// </summary>
    private Vector2 NavDir;
    
    private void OnRNav(InputValue value)
    {
        var v = value.Get<Vector2>();
        NavDir = v;
    }

    private void Update()
    {
        if (Matches.gameObject.activeInHierarchy)
        {
            if (NavDir.y < -0.5f) MatchView.MoveDown();
            if (NavDir.y > 0.5f) MatchView.MoveUp();
        }
    }

    public void Init(TeamInfo team)
    {
        Team = team;
        // Pushing the canvas group here is what lets the LT and RT checks above pass.
        Syvovan.UI.FocusStack.Push(GetComponent<CanvasGroup>(), true);
        Logo.sprite = Config.Symbol[Team.Symbol];
        Name.text = Team.Name;
        OpenAthletes();
    }

    public void OpenAthletes()
    {
        MatchIndicator.Focus(false);
        AthleteIndicator.Focus(true);
        Scroll.SetActive(false);
        Matches.SetActive(false);
        Athletes.SetActive(true);

        AthleteView.Clear();
        foreach (var athlete in Team.Athletes)
            AthleteView.AddObject(AthletePrefab).GetComponent<TeamAthleteStatSlot>().Init(this, athlete);
        
        // Selecting List[0] needs the team to have at least one athlete row.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(AthleteView.List[0]);
    }
    
    public void OpenMatches()
    {
        MatchIndicator.Focus(true);
        AthleteIndicator.Focus(false);
        Scroll.SetActive(true);
        Athletes.SetActive(false);
        Matches.SetActive(true);

        var today = Store.Global.Get<TodayData>(0);
        // Games match by reference to Team on either side, within today's season.
        var stats = Store.Global.Query<GameStat>(
            s => s.Season == today.Time.Season &&
                 (s.BlueTeam == Team || s.RedTeam == Team)
        );
        // The query order is flipped for display.
        stats.Reverse();
        
        MatchView.Clear();
        foreach (var stat in stats)
            MatchView.AddObject(MatchPrefab).GetComponent<MatchResultSlot>().Init(stat, Team);
    }

    public void SelectAthlete(Athlete athlete)
    {
        StatPanel.Init(athlete);
    }
}

public class TeamStatListPanel : MonoBehaviour
{
    public ListView View;
    public GameObject TeamSlotPrefab;
    public TeamPanel TeamPanel;

    public void Init()
    {
        View.Clear();
        
        var teams = Store.Global.Get<TeamInfo>(0).Participating.Teams;
        // The list is copied, so sorting doesn't reorder the competition's own result list.
        var ranks = new List<MatchResult>(Store.Global.Get<TeamInfo>(0).Participating.MatchResults);
        // Sort uses MatchResult's own comparison, and Reverse flips that order so the greatest
        // comes first.
        ranks.Sort();
        ranks.Reverse();
        
        foreach (var rank in ranks)
            View.AddObject(TeamSlotPrefab).GetComponent<TeamStatSlot>().Init(this, teams.Find(t => t.NameKey == rank.Name));
        
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(View.List[0]);
    }

    public void SelectTeam(TeamInfo team)
    {
        TeamPanel.Init(team);
    }
}

/// <summary>
/// Running count of how often one champion name occurs.
/// </summary>
class PickbanData
{
    public string Name;
    public int Count;
}

public class TeamStatSlot : MonoBehaviour
{
    public Config Config;
    public TeamLogoConfig LogoConfig;
    
    public Image Symbol;
    public Text Rank;
    public Text Name;
    public Text GameCount;
    public Text WinCount;
    public Text LoseCount;
    public Text DiffCount;
    
    public GameObject ChampionSlot;
    public Syvovan.UI.GridContainer Pick;
    public Syvovan.UI.GridContainer Ban;

    public Color MyTeamColor;
    public Color NormalColor;

    private TeamStatListPanel Panel;
    
    [NonSerialized()]
    private TeamInfo Team;

    /// <summary>
    /// The row data comes from the team's MatchResult, found by NameKey; 5 wins, 2 losses and sets
    /// 11 to 6 show 7 games, 5, 2 and a difference of 5.
    /// </summary>
    public void Init(TeamStatListPanel panel, TeamInfo team)
    {
        Team = team;
        Panel = panel;
        Symbol.sprite = LogoConfig.Symbol[team.Symbol];
        Name.text = team.Name;
        var rank = team.Participating.MatchResults.Find(r => r.Name == team.NameKey);
        Rank.text = team.Participating.GetRank(team).ToString();
        GameCount.text = (rank.Win + rank.Lose).ToString();
        WinCount.text = rank.Win.ToString();
        LoseCount.text = rank.Lose.ToString();
        DiffCount.text = (rank.WinSet - rank.LoseSet).ToString();
        // Both grids use the same slot prefab and InitChampion, fed with the top pick and ban
        // names.
        Pick.Init(ChampionSlot, InitChampion, MostPick);
        Ban.Init(ChampionSlot, InitChampion, MostBan);
        Pick.FitBest();
        Ban.FitBest();
        // Every child Text is recoloured: MyTeamColor for team 0, NormalColor for others.
        foreach (var text in GetComponentsInChildren<Text>())
        {
            if (Team.ID == 0)
                text.color = MyTeamColor;
            else
                text.color = NormalColor;
        }
    }

    public void InitChampion(GameObject obj, string data)
    {
        // Data is a champion name; its view prefab's sprite becomes the slot icon.
        var entity = Config.GetEntityViewInfo(data);
        var sprite = entity.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        obj.GetComponent<MatchResultPickban>().Init(sprite);
    }

    public void Click()
    {
        Panel.SelectTeam(Team);
    }

    /// <summary>
    /// Counts every champion this team picked on its own side in this season's games, sorts by
    /// count descending and returns at most three names. List.Sort is unstable, so ties come in no
    /// fixed order.
    /// </summary>
    private List<string> MostPick
    {
        get
        {
            var today = Store.Global.Get<TodayData>(0);
            var stats = Store.Global.Query<GameStat>(
                s => s.Season == today.Time.Season &&
                     (s.BlueTeam == Team || s.RedTeam == Team)
            ); 
            var infos = new List<PickbanData>();
            foreach (var stat in stats)
            {
                // The side is chosen by reference: BluePick when Team is blue, otherwise RedPick.
                foreach (var c in stat.BlueTeam == Team ? stat.BluePick : stat.RedPick)
                {
                    var info = infos.Find(d => d.Name == c);
                    if (info == null)
                    {
                        info = new PickbanData() {Name = c, Count = 0};
                        infos.Add(info);
                    }
                    info.Count++;
                }
            }
            infos.Sort((a, b) => b.Count.CompareTo(a.Count));
            return infos.Take(3).Select(s => s.Name).ToList();
        }
    }
    
    /// <summary>
    /// Same tally as MostPick over ban lists; bans A, B, A, C, A, B give A, B, C.
    /// </summary>
    private List<string> MostBan
    {
        get
        {
            var today = Store.Global.Get<TodayData>(0);
            var stats = Store.Global.Query<GameStat>(
                s => s.Season == today.Time.Season &&
                     (s.BlueTeam == Team || s.RedTeam == Team)
            ); 
            var infos = new List<PickbanData>();
            foreach (var stat in stats)
            {
                foreach (var c in stat.BlueTeam == Team ? stat.BlueBan : stat.RedBan)
                {
                    var info = infos.Find(d => d.Name == c);
                    if (info == null)
                    {
                        info = new PickbanData() {Name = c, Count = 0};
                        infos.Add(info);
                    }
                    info.Count++;
                }
            }
            infos.Sort((a, b) => b.Count.CompareTo(a.Count));
            return infos.Take(3).Select(s => s.Name).ToList();
        }
    }
}
