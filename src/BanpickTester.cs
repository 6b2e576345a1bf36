/*
 * A Unity test setup that builds a fresh store and game, empties the first two teams, gives each
 * four new athletes with base stats, and schedules one four-player practice match between them,
 * with a random choice of which team plays blue.
 */
using Banpick;
using System;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.Random;

public class BanpickTester : MonoBehaviour
{
    public Config Config;

    [NonSerialized]
    private TeamInfo BlueTeam;
    [NonSerialized]
    private TeamInfo RedTeam;
    [NonSerialized]
    private List<Athlete> Blue;
    [NonSerialized]
    private List<Athlete> Red;
    private void Awake()
    {
        // Store.Global has to be set first, because every later Get and Add in this method goes
        // through it.
        Store.Global = new Store(Config, "tester.tfm", false);
        GameData.CreateNewGame(new TeamInfo(), "", 0, Config, Config.Hair, null);
        var td = Store.Global.Get<TodayData>(0);
        td.PlayerCount = 4;
        td.Patch = 99;
        td.IsPlayTutorial = true;

        BlueTeam = Store.Global.Get<TeamInfo>(0);
        RedTeam = Store.Global.Get<TeamInfo>(1);
        // Iterating over a copy of the roster lets RemoveAthlete change the team's own list
        // without breaking the loop.
        foreach (var at in new List<Athlete>(BlueTeam.Athletes))
        {
            BlueTeam.RemoveAthlete(at);
        }

        foreach (var at in new List<Athlete>(RedTeam.Athletes))
        {
            RedTeam.RemoveAthlete(at);
        }

        Blue = new List<Athlete>();
        Red = new List<Athlete>();
        for (int i = 0; i < 4; i++)
        {
            // Each athlete gets stat value 1 for attack and defence and an empty champion
            // experience list.
            var ath = new Athlete(false, new AthleteStat
            {
                Attack = ExpValue.ByStatValue(1),
                Defence = ExpValue.ByStatValue(1),
                Exp = new List<ChampionExp>()
            });
            Store.Global.Add(ath);
            BlueTeam.AddAthlete(ath);
            ath.Belong = AthleteBelong.FirstTeam;
            Blue.Add(ath);
        }
        for (int i = 0; i < 4; i++)
        {
            var ath = new Athlete(false, new AthleteStat
            {
                Attack = ExpValue.ByStatValue(1),
                Defence = ExpValue.ByStatValue(1),
                Exp = new List<ChampionExp>()
            });
            Store.Global.Add(ath);
            RedTeam.AddAthlete(ath);
            ath.Belong = AthleteBelong.FirstTeam;
            Red.Add(ath);
        }

        // Integer Range excludes its upper bound, so blueIndex is 0 or 1 and the red index is the
        // other one: 0 makes team 0 blue, 1 makes team 1 blue.
        var blueIndex = Range(0, 2);
        var blueFirst = Store.Global.Get<TeamInfo>(blueIndex);
        var redFirst = Store.Global.Get<TeamInfo>((blueIndex + 1) % 2);
        Store.Global.Add(new MatchSchedule
        {
            Round = 0,
            BlueTeam = blueFirst,
            RedTeam = redFirst,
            Date = new SeasonTime(2021, 1),
            NeedWin = 1,
            PlayerCount = 4,
            Competition = null,
            MatchInfoKey = "match.practice",
        });

        Store.Global.SetNetwork(new Regression());
    }
}
