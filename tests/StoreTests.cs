/*
 * These tests cover the Store save layer. They save and reload a small hand-built game, recover a
 * corrupted save, read a save's preview, and check how records get IDs on add, delete, query and
 * count. The static constructor places an I18n object in the scene once for the class. NewGame
 * replaces Store.Global with a fresh store under a unique file name and fills it, and each save
 * test saves and then reopens by that name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Store.Global is one static store, so tests that use it must not run side by side.
[CollectionDefinition("Store.Global", DisableParallelization = true)]
public class StoreGlobalCollection { }

[Collection("Store.Global")]
public class StoreTests
{
    static StoreTests()
    {
        // The object stays inactive while its tag and Json are set. Unity runs Awake on a
        // component of an inactive object only once the object is activated, so I18n starts with
        // its data already in place.
        var go = new GameObject("I18n");
        go.SetActive(false);
        go.tag = "I18n";
        go.AddComponent<I18n>().Json = new TextAsset("{\"names\":[\"Kim\",\"Lee\",\"Park\",\"Choi\",\"Jung\"]}");
        go.SetActive(true);
    }

    static Config NewConfig()
    {
        var config = ScriptableObject.CreateInstance<Config>();
        config.Game = ScriptableObject.CreateInstance<GameConfig>();
        config.Game.Entities = new List<EntityInfo>();
        return config;
    }

    static Athlete NewAthlete(TeamInfo team)
    {
        // The athlete joins the team before it is added to the store.
        var athlete = new Athlete(false, new AthleteStat { Exp = new List<ChampionExp>() });
        team.AddAthlete(athlete);
        Store.Global.Add(athlete);
        return athlete;
    }

    /// <summary>A small game: the user's team, an AI team built before it is stored, and their league.</summary>
    static string NewGame()
    {
        // A unique file name per run keeps saves from different tests apart.
        var name = $"test_{Guid.NewGuid():N}.tfm";
        Store.Global = new Store(NewConfig(), name, false);
        Store.Global.Reset();
        Store.Global.Add(new NameData());
        Store.Global.Add(new TodayData(300, 2021));
        var user = new TeamInfo { NameKey = "Users", Symbol = 3 };
        Store.Global.Add(user);
        NewAthlete(user);
        var ai = new TeamInfo { NameKey = "AI" };
        // The computer team's athlete is added before its team is stored. The user team is stored
        // first, so the teams get IDs 0 and 1 and their athletes 0 and 1.
        NewAthlete(ai);
        Store.Global.Add(ai);
        var info = new LeagueInfo { Name = "league", Level = 2, Teams = new List<TeamInfo> { ai, user } };
        Store.Global.Add(info);
        var league = info.CreateCompetition(2021);
        Store.Global.Add(league);
        var result = league.GetMatchResult(user);
        // The record of 3 wins, 1 loss and 7–4 sets is what the preview reports, as SetDiff 3.
        result.Win = 3; result.Lose = 1; result.WinSet = 7; result.LoseSet = 4;
        return name;
    }

    [Fact]
    public void SaveAndLoadKeepsRecordsIdsAndSharedReferences()
    {
        var name = NewGame();
        Store.Global.SaveFile();
        // Loading takes a fresh config and the file name. The asserts check that shared objects,
        // such as an athlete and its team or the league and its teams, come back as the same
        // instances.
        var loaded = new Store(NewConfig(), name);

        var user = loaded.Get<TeamInfo>(0);
        var ai = loaded.Get<TeamInfo>(1);
        var league = loaded.Get<Competition>();
        Assert.Equal(("Users", 0, "AI", 1), (user.NameKey, user.ID, ai.NameKey, ai.ID));
        Assert.Equal(AthleteBelong.Academy, user.Athletes[0].Belong);
        Assert.Equal(AthleteBelong.FirstTeam, ai.Athletes[0].Belong);
        Assert.Same(user.Athletes[0], loaded.Get<Athlete>(0));
        Assert.Same(user, loaded.Get<Athlete>(0).Team);
        Assert.Same(ai, loaded.Get<Athlete>(1).Team);
        Assert.IsType<League>(league);
        Assert.Same(loaded.Get<LeagueInfo>(), league.Info);
        Assert.Same(user, league.Teams[1]);
        Assert.Same(user, league.Info.Teams[1]);
        Assert.Equal(300, loaded.Get<TodayData>().Gold);
        Assert.Equal(new List<string> { "Kim", "Lee", "Park", "Choi", "Jung" }, loaded.Get<NameData>().Names);
    }

    [Fact]
    public void BrokenSaveIsRecoveredFromBackup()
    {
        var name = NewGame();
        Store.Global.SaveFile();
        // Only the main file is overwritten with three bytes. Loading must still return both
        // teams, which is recovery from the backup.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), new byte[] { 1, 2, 3 });

        var loaded = new Store(NewConfig(), name);

        Assert.Equal("Users", loaded.Get<TeamInfo>(0).NameKey);
        Assert.Equal(2, loaded.Count<TeamInfo>());
    }

    [Fact]
    public void ReadPreviewReturnsWhatGetPreviewWrote()
    {
        var name = NewGame();
        Store.Global.SaveFile();

        var p = Store.ReadPreview(name);

        // The user ranks 1 in the preview even though it is listed second in the league's teams.
        Assert.Equal((3, "Users", 2021, 2, 1), (p.Symbol, p.Name, p.Year, p.LeagueLevel, p.Rank));
        Assert.Equal((3, 1, 3, 300), (p.Win, p.Lose, p.SetDiff, p.Gold));
    }

    [Fact]
    public void AddOfListSkipsRecordsAlreadyStored()
    {
        var store = Store.Global = new Store();
        var a = new UIData();
        store.Add(a);
        var b = new UIData();
        // A record that has not been stored yet has ID -1.
        Assert.Equal(-1, b.ID);

        // a is already stored and is skipped, so only b is added and gets the next ID, 1.
        store.Add(new List<UIData> { a, b });

        Assert.Equal(2, store.Count<UIData>());
        Assert.Equal((0, 1), (a.ID, b.ID));
        Assert.Same(b, store.Get<UIData>(1));
    }

    [Fact]
    public void AddFirstReusesADeletedSlot()
    {
        var store = Store.Global = new Store();
        var a = new UIData();
        var b = new UIData();
        store.Add(a);
        store.Add(b);
        store.Delete(a);
        var c = new UIData();

        // Deleting a resets its ID to -1, and AddFirst gives c the freed slot 0. The store then
        // holds c and b.
        store.AddFirst(c);

        Assert.Equal((-1, 0), (a.ID, c.ID));
        Assert.Same(c, store.Get<UIData>());
        Assert.Equal(2, store.Count<UIData>());
    }

    [Fact]
    public void QueryQuerySingleAndCount()
    {
        var store = Store.Global = new Store();
        // The tabs 1, 2, 3, 2 get IDs 0 to 3 in the order they are added.
        foreach (var tab in new[] { 1, 2, 3, 2 })
            store.Add(new UIData { UpgradeTab = tab });

        Assert.Equal(new[] { 1, 3 }, store.Query<UIData>(d => d.UpgradeTab == 2).ConvertAll(d => d.ID));
        Assert.Equal(2, store.QuerySingle<UIData>(d => d.UpgradeTab == 3).ID);
        // QuerySingle returns null when no record matches.
        Assert.Null(store.QuerySingle<UIData>(d => d.UpgradeTab == 9));
        Assert.Equal(2, store.Count<UIData>(d => d.UpgradeTab > 1 && d.UpgradeTab < 3));
        Assert.Equal(4, store.Count<UIData>());
        // Querying a type that has no records gives an empty list, not an error.
        Assert.Empty(store.Query<KeepData>(d => true));
    }
}
