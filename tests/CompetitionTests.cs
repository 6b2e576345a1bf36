/*
 * Checks league and worlds competitions against a hand-built Store.Global. SeasonSetup resets the
 * global store and seeds it with the records the season code reads, then adds generated teams,
 * league infos and leagues on request. NewStore must run first, since every later helper writes to
 * whatever Store.Global is at that moment. PlayAll decides each result by list position, so the
 * standings are known in advance. The tests cover the first-season calendar, standings and end
 * detection, promotion and relegation between two levels, and a sixteen-team knockout through to
 * its drawn bracket.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A fresh store with what the season code reads: the name table (through a minimal I18n
/// object), the day record, the payout record and the player's team (ID 0). No Config assets.
/// </summary>
static class SeasonSetup
{
    public static TodayData NewStore(Config config = null)
    {
        // The name table object is built only while I18n.Info is null, so later calls reuse the
        // one made first.
        if (I18n.Info == null)
        {
            var go = new GameObject("I18n");
            // The object stays inactive until Json and the tag are set, so the component's Awake
            // and OnEnable run with both in place, since Unity holds them back on an inactive
            // object.
            go.SetActive(false);
            go.AddComponent<I18n>().Json = new TextAsset("{\"names\":[\"a\",\"b\",\"c\",\"d\"]}");
            go.tag = "I18n";
            go.SetActive(true);
        }
        // With no config the plain constructor is used, as none of these tests loads Config
        // assets.
        Store.Global = config == null ? new Store() : new Store(config, "", false);
        Store.Global.Reset();
        Store.Global.Add(new NameData());
        Store.Global.Add(new TodayData(0));
        Store.Global.Add(new KeepData());
        // The tests read this team back with Get<TeamInfo>() as the player's team.
        Store.Global.Add(new TeamInfo { NameKey = "Player" });
        return Store.Global.Get<TodayData>();
    }

    public static List<TeamInfo> NewTeams(int count, string prefix)
    {
        // Names run prefix0, prefix1 and so on, so tests can assert on NameKey order, as the
        // promotion test does with low0 to up3.
        var teams = Enumerable.Range(0, count).Select(i => new TeamInfo { NameKey = prefix + i }).ToList();
        Store.Global.Add(teams);
        return teams;
    }

    public static League NewLeague(int count, string prefix, int level = 1)
    {
        var info = new LeagueInfo { Name = prefix, Level = level, Teams = NewTeams(count, prefix) };
        Store.Global.Add(info);
        // The competition is created for the season in the day record, so NewStore must already
        // have run. Adding it as Competition lets code that searches the store by that type find
        // it.
        var league = (League)info.CreateCompetition(Store.Global.Get<TodayData>().Time.Season);
        Store.Global.Add<Competition>(league);
        return league;
    }

    /// <summary> Plays every match: the team listed earlier in the league wins 2-1. </summary>
    public static void PlayAll(League league, IEnumerable<MatchSchedule> schedules)
    {
        foreach (var m in schedules)
        {
            // A lower index wins, so team 0 beats everyone and the last team loses every match.
            bool blueWins = league.Teams.IndexOf(m.BlueTeam) < league.Teams.IndexOf(m.RedTeam);
            m.ApplyMatchResult(blueWins ? 2 : 1, blueWins ? 1 : 2, 5, 5);
        }
    }
}

[Collection("Store.Global")]
public class CompetitionTests
{
    [Fact]
    public void FirstSeasonLeagueFollowsTheCalendar()
    {
        var today = SeasonSetup.NewStore();
        var player = Store.Global.Get<TeamInfo>();
        var others = SeasonSetup.NewTeams(9, "team");
        // The player's team leads a ten-team list at level 4, and StartSeason is expected to build
        // the league and its fixtures from this info.
        Store.Global.Add(new LeagueInfo { Name = "league", Level = 4, Teams = new List<TeamInfo> { player }.Concat(others).ToList() });

        today.StartSeason();

        var league = (League)player.Participating;
        var matches = Store.Global.Query<MatchSchedule>(m => m.Competition == league);
        // A double round robin of ten teams gives 10 × 9 = 90 ordered pairings. With all ten teams
        // playing each day, that is five matches a day over 18 days.
        Assert.Equal(90, matches.Count);
        var days = matches.Select(m => m.Date.Day).Distinct().ToList();
        Assert.Equal(18, days.Count);
        // Each match day carries 2 in the low three bits of its Days entry.
        Assert.All(days, d => Assert.Equal(2, today.Days[d] & 7));
        Assert.All(days, d => Assert.Equal(10, matches.Where(m => m.Date.Day == d).SelectMany(m => new[] { m.BlueTeam, m.RedTeam }).Distinct().Count()));
        // Every ordered pair appears exactly once, so each team meets every other once as blue.
        foreach (var a in league.Teams)
            foreach (var b in league.Teams.Where(t => t != a))
                Assert.Single(matches, m => m.BlueTeam == a && m.RedTeam == b);
    }

    [Fact]
    public void StandingsFollowResultsAndTheLeagueEnds()
    {
        SeasonSetup.NewStore();
        var league = SeasonSetup.NewLeague(4, "team");
        var matches = league.CreateSchedule();
        Store.Global.Add(matches);

        // All but the last fixture are played first, so IsEnd is seen to stay false until the
        // final match.
        SeasonSetup.PlayAll(league, matches.Take(matches.Count - 1));
        Assert.False(league.IsEnd);
        SeasonSetup.PlayAll(league, matches.Skip(matches.Count - 1));

        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(i + 1, league.GetRank(league.Teams[i]));
            // Each team plays every other twice and beats those listed after it, so team i wins 2
            // × (3 − i): 6, 4, 2 and 0.
            Assert.Equal(6 - 2 * i, league.GetMatchResult(league.Teams[i]).Win);
        }
        Assert.True(league.IsEnd);
        Assert.Same(league.Teams[0], league.Winner);
        Assert.Same(league.Teams[1], league.Second);
    }

    [Fact]
    public void SeasonEndPromotesTopAndRelegatesBottom()
    {
        var today = SeasonSetup.NewStore();
        var lower = SeasonSetup.NewLeague(4, "low", 1);
        var upper = SeasonSetup.NewLeague(4, "up", 2);
        SeasonSetup.PlayAll(lower, lower.CreateSchedule());
        SeasonSetup.PlayAll(upper, upper.CreateSchedule());

        // PromoteDemote is non-public, so it is invoked by reflection on the day record.
        typeof(TodayData).GetMethod("PromoteDemote", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(today, null);

        var infos = Store.Global.GetAll<LeagueInfo>();
        // The lower league was added first. Its top two, low0 and low1, move up while the upper
        // league's bottom two, up2 and up3, drop into it, keeping four teams in each league.
        Assert.Equal(new[] { "low2", "low3", "up2", "up3" }, infos[0].Teams.Select(t => t.NameKey));
        Assert.Equal(new[] { "up0", "up1", "low0", "low1" }, infos[1].Teams.Select(t => t.NameKey));
    }

    [Fact]
    public void WorldsCarriesWinnersToOneChampion()
    {
        SeasonSetup.NewStore();
        var seeds = Enumerable.Range(1, 4).Select(s => SeasonSetup.NewTeams(4, $"seed{s}-")).ToList();
        // Four groups of four make sixteen teams, and Seed1 to Seed4 take the groups in order.
        var info = new TournamentInfo { Name = "worlds", Level = 5, Teams = seeds.SelectMany(s => s).ToList(), Seed1 = seeds[0], Seed2 = seeds[1], Seed3 = seeds[2], Seed4 = seeds[3] };
        var worlds = (Tournament)info.CreateCompetition(2021);
        Store.Global.Add(worlds.CreateSchedule());

        Assert.Equal(16, worlds.TeamOrder[0].Distinct().Count());
        // Rounds of 8, 4, 2 and 1 matches make 15 in all.
        Assert.Equal(new[] { 8, 4, 2, 1 }, worlds.Matches.Select(r => r.Count));
        for (int r = 0; r < 4; r++)
        {
            foreach (var m in worlds.Matches[r])
            {
                Assert.NotNull(m.BlueTeam);
                Assert.NotNull(m.RedTeam);
                // Red wins the even slots, blue the odd ones.
                bool blueWins = worlds.Matches[r].IndexOf(m) % 2 == 1;
                // The winning side is given NeedWin and the other nothing, which decides each
                // series in one call.
                m.ApplyMatchResult(blueWins ? m.NeedWin : 0, blueWins ? 0 : m.NeedWin, 0, 0);
            }
            if (r < 3)
            {
                Assert.Equal(worlds.Matches[r].Select(m => m.Winner), worlds.TeamOrder[r + 1]);
                for (int i = 0; i < worlds.Matches[r].Count; i++)
                {
                    // Slot i feeds slot i / 2 of the next round, as blue from an even slot and red
                    // from an odd one; slots 4 and 5, for example, meet in slot 2.
                    var next = worlds.Matches[r + 1][i / 2];
                    Assert.Same(worlds.Matches[r][i].Winner, i % 2 == 0 ? next.BlueTeam : next.RedTeam);
                }
            }
        }
        Assert.True(worlds.IsEnd);
        Assert.Same(worlds.Matches[3][0].Winner, worlds.Winner);
        Assert.Same(worlds.Matches[3][0].Loser, worlds.Second);

        // The bracket's line gets a bit for each match red won, the final's (bit 14) too.
        World.Load();
        // The tournament goes into the store only here, just before the bracket screen is built
        // and opened.
        Store.Global.Add<Competition>(worlds);
        // These are kept so the finally block can destroy them together with the bracket.
        var focus = new Component[] { World.Screen<Syvovan.UI.FocusStack>(), World.Screen<UnityEngine.EventSystems.EventSystem>() };
        var bracket = World.Screen<Ver2.WorldsList>();
        try
        {
            // Each round's slot list gets one slot per team it shows: 16, 8, 4 and 2.
            foreach (var (slots, count) in new[] { (bracket.R16, 16), (bracket.R8, 8), (bracket.R4, 4), (bracket.Final, 2) })
                slots.AddRange(Enumerable.Range(0, count).Select(_ => World.Screen<Ver2.WorldsSlot>()));
            bracket.Open();
            // Numbering the 15 matches round by round starts the rounds at bits 0, 8, 12 and 14,
            // all even, so red's even slots fall on even bits, eight set bits from 0 to 14.
            Assert.Equal(0b101010101010101, (int)bracket.Line.material.GetFloat("_Winner"));
        }
        finally
        {
            // Each made component is removed through its parent GameObject, not just its own
            // object.
            foreach (var made in focus.Append(bracket).Concat(bracket.R16).Concat(bracket.R8).Concat(bracket.R4).Concat(bracket.Final))
                Object.DestroyImmediate(made.transform.parent.gameObject);
        }
    }
}
