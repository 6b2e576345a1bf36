/*
 * Builds a new save from scratch. It clears the global store, registers fresh data objects, fills
 * TodayData with the coach details and opening news, and adds the user team with its starting
 * athletes. It then creates the leagues and world teams, gives every stored team a random hair
 * index, starts the game, resets team strategies and writes the save file. When plus is given, it
 * is stored first and supplies the player count, and the tutorial flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public static void CreateNewGame(TeamInfo userTeam, string coachName, int coachHair, Config config, HairConfig coachHairConfig, GamePlusData plus = null)
    {
        config.Game.BuildChampions();
        // Clears all earlier data, so each Get<...>(0) below returns an object added here.
        Store.Global.Reset();
        if (plus != null)
            Store.Global.Add(plus);
        Store.Global.Add(new PatchOrderData());
        Store.Global.Add(new ChampionPatch());
        Store.Global.Add(new NameData());
        Store.Global.Add(new EventData());
        Store.Global.Add(new UIData());
        Store.Global.Add(new KeepData());
        Store.Global.Add(new AIGrowthData());
        Store.Global.Add(new TodayData(200, 2021));
        var todayData = Store.Global.Get<TodayData>(0);
        todayData.CoachName = coachName;
        todayData.CoachHair = coachHair;
        // Without plus the player count defaults to 2.
        todayData.PlayerCount = plus == null ? 2 : plus.PlayerCount;
        // Runs after PlayerCount is set, since it receives todayData.
        Store.Global.Get<PatchOrderData>(0).InitPatchOrder(todayData, plus, config.Game);
        // For example, 2 players give Patch 1 and 4 players give Patch 5.
        todayData.Patch = todayData.PlayerCount * 2 - 3;
        todayData.AddNews(new News(todayData.Time, "news.start.title", new Dictionary<string, string>() { { "coach", todayData.CoachName }, { "name", userTeam.NameKey } },
            "news.start.contents", new Dictionary<string, string>() { { "coach", todayData.CoachName }, { "name", userTeam.NameKey } }));
        // The tutorial training news is added only when no plus data is given.
        if (plus == null)
            todayData.AddNews("tutorial_training");
        // The user team is stored before the leagues are created, so the hair loop below covers it
        // as well.
        Store.Global.Add(userTeam);
        foreach (var athlete in config.StartMember)
            userTeam.AddAthlete(athlete.CreateAthlete(config.Hair));
        var leagues = new List<LeagueConfig> { config.Amateur, config.SemiPro, config.Pro2, config.Pro, };
        foreach (var league in leagues)
            league.CreateLeage(league.Level == 1);
        var worlds = config.Worlds.CreateTeams();
        Store.Global.Get<TodayData>(0).Worlds = worlds;
        foreach (var team in Store.Global.GetAll<TeamInfo>())
            team.Hair = UnityEngine.Random.Range(0, coachHairConfig.Hairs.Count);
        todayData.StartGame();
        foreach (var team in Store.Global.GetAll<TeamInfo>())
            team.ResetStrategy();
        if (plus != null)
            todayData.IsPlayTutorial = true;
        Store.Global.SaveFile();
    }
}
