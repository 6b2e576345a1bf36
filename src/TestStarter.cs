/*
 * Sets up a fresh save for testing from inspector choices of league level, team strength and gold,
 * then loads the game scene. It records a uniquely named slot, resets the global store, and adds
 * the data objects. It then sets player count and patch by level, creates the player team, the
 * leagues and the world teams, starts the game and saves before switching scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestStarter : MonoBehaviour
{
    public Config Config;
    public LeagueLevel Level;
    public TeamPower TeamPower;
    public int Gold;
    public bool WithAllChampion;

    public void Start() {
        // The UTC tick count makes each run's slot name unique, and the name is stored as the most
        // recent slot.
        var name = $"slot_{DateTime.UtcNow.Ticks}.tfm";
        PlayerPrefs.SetString("RecentPlaying", name);

        Store.Global = new Store(Config, name, false);
        Store.Global.Reset();

        Config.Game.BuildChampions();

        Store.Global.Add(new NameData());

        Store.Global.Add(new TodayData(Gold, 2022)); 
        var today = Store.Global.Get<TodayData>(0);
        today.CoachName = "핫산";
        today.CoachHair = 0;
        today.IsPlayTutorial = true;
        // Any level other than SemiPro, Pro2 or Pro keeps the defaults set by TodayData.
        if (Level == LeagueLevel.SemiPro) {
            today.PlayerCount = 3;
            today.Patch = 3;
        }
        if (Level == LeagueLevel.Pro2) {
            today.PlayerCount = 4;
            today.Patch = 5;
        }
        if (Level == LeagueLevel.Pro) {
            today.PlayerCount = 4;
            today.Patch = 7;
        }
        if (WithAllChampion) {
            // Patch 99 overrides whatever patch the level chose.
            today.Patch = 99;
        }

        Store.Global.Add(new PatchOrderData());
        Store.Global.Add(new ChampionPatch());
        Store.Global.Add(new EventData());
        Store.Global.Add(new UIData());
        Store.Global.Add(new AIGrowthData());
        Store.Global.Add(new KeepData());
        // Patch order is set up from today's settings, so it must run after the level and champion
        // adjustments above.
        Store.Global.Get<PatchOrderData>(0).InitPatchOrder(today, null, Config.Game);

        //팀생성
        var pro = Config.GetCompetitionConfigByLevel((int)(Level) + 1);
        // Picks team TeamPower * 4, limited to the last team. With 6 teams, TeamPower 2 gives
        // min(5, 8) = 5.
        var index = Mathf.Min(pro.Teams.Count - 1, (int)TeamPower * 4);
        var team = pro.Teams[index].CreateTeam();
        team.NameKey = I18n.Info.Table.Get(team.NameKey);
        //리그생성
        foreach (var league in new List<LeagueConfig> {
             Config.Amateur, Config.SemiPro, Config.Pro2, Config.Pro
        }) {
            // Only the league whose level matches the chosen one gets true.
            league.CreateLeage(league.Level == (int)Level + 1);
        }

        //세계 생성
        var worlds = Config.Worlds.CreateTeams();
        today.Worlds = worlds;

        //시작
        today.StartGame();

        Store.Global.SaveFile();
        SceneManager.LoadScene("InGameScene");
    }
}
