// The scenes the scripts load: each builder makes the scene's root objects with their editor values.
using System;
using System.IO;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

static class Scenes
{
    public const string Boot = "BootScene", Loading = "LoadingScene", Title = "TitleScene", NewGame = "NewGameScene", InGame = "InGameScene",
        Match = "MatchScene", SeasonResult = "SeasonResultScene", Ending = "EndingScene";

    public static void Register()
    {
        var carries = new (string, Type[])[]
        {
            ("Credit.HeaderPrefab", new[] { typeof(I18nLabel) }),
            ("Credit.ContentsPrefab", new[] { typeof(I18nLabel) }),
            ("GamingHouseAthlete.NamePrefab", new[] { typeof(I18nLabel) }),
            ("GamingHouseCoach.NamePrefab", new[] { typeof(UnityEngine.UI.Text), typeof(Ver2.MemberName) }),
            ("ScheduleSlot.MatchPrefab", new[] { typeof(Ver2.MatchContents) }),
            ("AthleteBrief.ExpSlot", new[] { typeof(ExpColorSetter), typeof(UIHover) }),
            ("ScheduleSlot.PracticePrefab", new[] { typeof(Ver2.PracticeContents) }),
            // The champion's panel shows its athlete's name, a key of the name table.
            ("MatchChampion.Name", new[] { typeof(I18nLabel) }),
        };
        foreach (var (f, t) in carries) Wiring.Carries[f] = t;
        HubScreens();
        CodeScan.Run(Path.Combine(Application.dataPath, "..", "src"));
        Wiring.Prefabs.Add("ChampionView.InfoUI");
        // The news popup carries the layout whose element its news bodies focus (NewsContents.TriggerFocus).
        Wiring.Kit[typeof(Ver2.NewsPanel)] = Wiring.Kit[typeof(Ver2.NewsPanel)].Append(typeof(UILayout)).ToArray();
        Wiring.AssetNames["MentalProgress.Property"] = "MentalProperty";
        Wiring.Values["GamingHouseAthlete.Speed"] = 20f;
        Wiring.Values["GamingHouse.CarSpeed"] = 20f;
        Wiring.Values["CutScene.RunTextSpeed"] = 0.03f;
        // A grid is a single column, top to bottom.
        Wiring.Values["GridContainer.UpDown"] = true;
        Wiring.Values["GridContainer.Height"] = -1;
        Wiring.Values["GridContainer.Width"] = 1;
        Wiring.Counts["InGameManager.HousePrefab"] = 3;
        Wiring.Counts["CutScene.Images"] = 5;
        Wiring.Counts["ProgressSchedule.Slots"] = 4;
        Wiring.Counts["GamingHouse.FloorY"] = 3;
        Wiring.Counts["GamingHouse.Computer"] = 10;
        Wiring.Counts["GamingHouse.Bed"] = 6;
        Wiring.Counts["GamingHouse.TwoBed"] = 2;
        Wiring.Counts["HouseBed.PlayerPos"] = 2;
        Wiring.Counts["MatchSelectPanel.Players"] = 6;
        foreach (var f in new[] { "BlueMove", "RedMove", "BlueCards", "RedCards" }) Wiring.Counts["StadiumIntro." + f] = 4;
        Wiring.Counts["BanPickView.TagButtons"] = 6;
        Wiring.Counts["MatchHeader.BlueWins"] = Wiring.Counts["MatchHeader.RedWins"] = 3;
        Wiring.Counts["StrategyPanel.ApplyLabels"] = Wiring.Counts["StrategyPanel.ApplyLocks"] = 3;
        Wiring.Counts["MatchSelectPanel.Enemies"] = 4;
        Wiring.Counts["MatchHandler.BlueAthletes"] = Wiring.Counts["MatchHandler.RedAthletes"] = 4;
        Wiring.Counts["NewGamePanel.Symbols"] = Wiring.Counts["NewGamePanel.Hairs"] = 4;
        // Build index 0, where Unity starts: the boot switch to the title.
        SceneManager.Register(Boot, () => Build(() => Wiring.Root<ChangeScene>("ChangeScene").SceneName = Title, false));
        SceneManager.Register(Title, () => Build(BuildTitle));
        SceneManager.Register(Loading, () => Build(() => Wiring.Root<SceneLoader>("SceneLoader"), false));
        SceneManager.Register(NewGame, () => Build(BuildNewGame));
        SceneManager.Register(InGame, () => Build(BuildInGame));
        SceneManager.Register(Match, () => Build(BuildMatch));
        SceneManager.Register(SeasonResult, () => Build(BuildSeasonResult));
        SceneManager.Register(Ending, () => Build(() => Wiring.Root<Ver2.ToTitle>("ToTitle")));
    }

    // A scene with its roots; a menu scene also holds the shared UI roots (i18n, input, focus, dialogs, the game runner).
    static void Build(System.Action roots, bool ui = true)
    {
        Wiring.Begin();
        if (!ui)
        {
            roots();
            Wiring.WireRoots();
            return;
        }
        var i18n = Wiring.Root<I18n>("I18n", "I18n");
        i18n.Json = AssetLoader.Get<TextAsset>("I18n");
        Wiring.Root<InputHandler>("InputHandler", "InputHandler");
        Wiring.Root<EventSystem>("EventSystem");
        Wiring.Root<Camera>("Main Camera", "MainCamera");
        Wiring.Root<FocusStack>("FocusStack");
        var modal = Wiring.Root<Modal>("Modal", "Modal");
        Wiring.Root<RectTransform>("Canvas", "Canvas");
        Wiring.Root<RectTransform>("ObjectPool", "ObjectPool");
        Wiring.Root<GameRunner>("GameRunner").IsRunSchedule = true;
        Wiring.Root<SteamworksHandler>("SteamworksHandler");
        roots();
        Wiring.WireRoots();
        // The dialogs' texts and buttons sit in their panels.
        foreach (var c in new Component[] { modal.YesNoDesc, modal.Yes, modal.No, modal.YesButton, modal.NoButton })
            c.transform.SetParent(modal.YesNoModal.transform, false);
        foreach (var c in new Component[] { modal.OkDesc, modal.Close, modal.CloseButton })
            c.transform.SetParent(modal.OkModal.transform, false);
    }

    static void BuildTitle()
    {
        Wiring.Leave.Add("GameView.Handler");
        Wiring.Root<TitleHandler>("TitleHandler");
        Wiring.Root<Credit>("Credit").gameObject.SetActive(false);
        Wiring.Root<TitleGameRunner>("GameView");
        Wiring.Root<LoadButton>("NewGameButton").InGameScene = NewGame;
        Wiring.Root<RecentCheck>("LoadGameButton");
        // Continue: its button calls ResetStore, then Click.
        var resume = Wiring.Root<LoadButton>("ContinueButton");
        resume.InGameScene = Loading;
        resume.gameObject.AddComponent<RecentCheck>().IsContinue = true;
        Wiring.Root<QuitButton>("QuitButton");
        Wiring.Root<VersionText>("VersionText");
        Wiring.Root<NewGamePlusButton>("NewGamePlusButton");
        var plus = Wiring.Root<NewGamePlusPanel>("NewGamePlusPanel");
        var panel = Wiring.Root<NewGamePanel>("NewGamePanel");
        panel.Plus = plus;
        panel.TitleScene = Title;
        plus.gameObject.SetActive(false);
        panel.gameObject.SetActive(false);
        Wiring.Root<Ver2.LoadUI>("LoadUI").gameObject.SetActive(false);
    }

    static void BuildNewGame()
    {
        Wiring.Leave.Add("NewGamePanel.Plus");
        Wiring.Root<CutScene>("CutScene");
        var panel = Wiring.Root<NewGamePanel>("NewGamePanel");
        panel.TitleScene = Title;
        panel.gameObject.SetActive(false);
    }

    static void BuildInGame()
    {
        var manager = Wiring.Root<InGameManager>("InGameManager");
        manager.MatchScene = Match;
        manager.SeasonResultScene = SeasonResult;
        Wiring.Root<Ver2.MainHeader>("MainHeader");
        Wiring.Root<PauseHandler>("PauseHandler");
        Wiring.Root<SaveButton>("SaveButton");
        Wiring.Root<Ver2.ToTitle>("ToTitle");
        // The hub's popups, one of each.
        foreach (var t in typeof(Ver2.PopupWindow).Assembly.GetTypes()
                     .Where(t => typeof(Ver2.PopupWindow).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Ver2.PopupWindow)
                                 && t != typeof(Ver2.LoadUI) && t != typeof(NewGamePlusPanel)))
            typeof(Wiring).GetMethod(nameof(Wiring.Root)).MakeGenericMethod(t).Invoke(null, new object[] { t.Name, null });
        BuildHubScreens();
    }

    static void BuildMatch()
    {
        Wiring.Root<RectTransform>("ChampionInfoUI", "ChampionInfoUI");
        Wiring.Root<MatchHandler>("MatchHandler");
        Wiring.Root<GameView>("GameView");
        var board = Wiring.Root<MatchRankBoard>("MatchRankBoard");
        board.InGameScene = InGame;
        board.EndingScene = Ending;
        board.gameObject.SetActive(false);
    }

    static void BuildSeasonResult()
    {
        Wiring.Root<AwardsScenario>("AwardsScenario").InGameScene = InGame;
    }

    // The hub's screens H17-H25 (members, equipment and making, upgrades, schedule, standings, champion info, history and team
    // stats): the lists, slots and components their prefabs carry in the editor.
    static void HubScreens()
    {
        Wiring.Carries["MemberList.HeaderPrefab"] = new[] { typeof(I18nLabel) };
        Wiring.Counts["MemberSlot.Exps"] = 4;
        Wiring.Counts["MemberSlot.Stars"] = 5;
        // The detail's rename button also shows the name changer (it starts inactive); the changer's buttons hide it once it is closed.
        Wiring.Clicks["MemberDetail.NameChange"] = c => ((Ver2.MemberDetail)c).NameChanger.gameObject.SetActive(true);
        Wiring.Clicks["MemberNameChange.ChangeName"] = Wiring.Clicks["MemberNameChange.Close"] =
            c => c.gameObject.SetActive(FocusStack.Contains(c.GetComponent<CanvasGroup>()));
        Wiring.Counts["EquipList.Slots"] = Wiring.Counts["EquipList.MaterialCounts"] = 4;
        Wiring.Counts["EquipList.Makings"] = 3;
        foreach (var f in new[] { "EquipMakingSlot.Materials", "EquipMakingSlot.UsedCount", "EquipMakingPopup.Slots", "EquipMakingPopup.UsedState", "EquipMakingPopup.MaterialCounts" })
            Wiring.Counts[f] = 4;
        // Each making slot's Idx and each material slot's Type is its place in its list.
        int making = 0, material = 0;
        Wiring.Values["EquipMakingSlot.Idx"] = new System.Func<object>(() => making++ % 3);
        Wiring.Values["MakingMaterialSlot.Type"] = new System.Func<object>(() => material++ % 4);
        Wiring.Counts["ScheduleList.Slots"] = 4;
        Wiring.Counts["ChampInfoUI.TagButtons"] = 6;
        Wiring.Counts["HistoryUI.Tabs"] = Wiring.Counts["HistoryUI.TabButtons"] = 2;
        Wiring.Carries["HistoryUI.PerfPrefab"] = new[] { typeof(Ver2.HistoryPerfSlot) };
        Wiring.Carries["HistoryUI.StatPrefab"] = new[] { typeof(Ver2.HistoryStatSlot) };
        // Taken through ObjectPool.Pull, which the scan doesn't read.
        Wiring.Carries["TeamStat.SlotPrefab"] = new[] { typeof(Ver2.TeamStatSlot) };
        Wiring.Carries["TeamStatMemberSlot.ExpSlot"] = new[] { typeof(Ver2.MemberChampSlot) };
        Wiring.Carries["TeamStatMemberSlot.DetailSlot"] = new[] { typeof(Ver2.TeamStatMemberDetail) };
        Wiring.Carries["TeamStatMatchSide.PickSlot"] = Wiring.Carries["TeamStatMatchSlot.BanSlot"] = new[] { typeof(Ver2.TeamStatPickban) };
        // The scan gives the card's own Button to the older TeamStatSlot of the same name (TeamInfoData.cs).
        Wiring.Kit[typeof(Ver2.TeamStatSlot)] = new[] { typeof(UnityEngine.UI.Button) };
    }

    static void BuildHubScreens()
    {
        Wiring.Values["UpgradePopup.Upgrades"] = AssetLoader.All<UpgradeConfig>().OrderBy(u => u.ID).ToList();
        // Inactive until opened: the name changer, and the champion's details (which show themselves, FocusStack.Push(.., true)).
        GameObject.Find(nameof(Ver2.MemberNameChange)).SetActive(false);
        GameObject.Find(nameof(Ver2.ChampDetailInfoUI)).SetActive(false);
        var ranking = Wiring.Root<Ver2.RankingButton>("RankingButton");
        ranking.Ranking = GameObject.Find(nameof(Ver2.RankList)).GetComponent<Ver2.RankList>();
        ranking.Worlds = GameObject.Find(nameof(Ver2.WorldsList)).GetComponent<Ver2.WorldsList>();
    }
}
