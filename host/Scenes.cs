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
        RegisterMenus();
        HubScreens();
        RegisterLeague();
        CodeScan.Run(Path.Combine(Application.dataPath, "..", "src"));
        Wiring.Prefabs.Add("ChampionView.InfoUI");
        // The news popup carries the layout whose element its news bodies focus (NewsContents.TriggerFocus).
        Wiring.AddToKit(typeof(Ver2.NewsPanel), typeof(UILayout));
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
        HubActivityScreens();
        LabelKeys();
        // Build index 0, where Unity starts: the boot switch to the title.
        SceneManager.Register(Boot, () => Build(() => Wiring.Root<ChangeScene>("ChangeScene").SceneName = Title, false));
        SceneManager.Register(Title, () => Build(BuildTitle));
        SceneManager.Register(Loading, () => Build(() => Wiring.Root<SceneLoader>("SceneLoader"), false));
        SceneManager.Register(NewGame, () => Build(BuildNewGame));
        SceneManager.Register(InGame, () => { Build(BuildInGame); ArrangeHub(); });
        SceneManager.Register(Match, () => { Build(BuildMatch); ArrangeMatch(); });
        SceneManager.Register(SeasonResult, () => { Build(BuildSeasonResult); ArrangeAwards(); });
        SceneManager.Register(Ending, () => Build(() => Wiring.Root<Ver2.ToTitle>("ToTitle")));
        RegisterTools();
    }

    // The hub's activity screens (interview, sponsors, training, scrim, streaming, special and mental training, recruit): the lists,
    // slots and parts that their editor objects hold.
    static void HubActivityScreens()
    {
        // Sponsors: a slot for each that the facility can reach (one, and one more by upgrade).
        Wiring.Counts["SponserList.Slots"] = 2;
        // Training: the point pips, each row's arrows, a category button for each category (Total first).
        Wiring.Carries["TrainingSetting.BigPointPrefab"] = Wiring.Carries["TrainingStateSlot.PointPrefab"] = new[] { typeof(Ver2.TrainingPoint) };
        Wiring.Parts[typeof(Ver2.TrainingStateSlot)] = new[] { ("Left", typeof(UnityEngine.UI.Button)), ("Right", typeof(UnityEngine.UI.Button)) };
        Wiring.Counts["TrainingCategoryPopup.Slots"] = 6;
        Wiring.Carries["TrainingCategoryPopup.Slots"] = new[] { typeof(UIHover) };
        Wiring.Indexed.Add("TrainingCategorySlot.Category");
        // Scrim: a result slot for each champion of a side.
        Wiring.Counts["ScrimResultUI.BlueSlots"] = Wiring.Counts["ScrimResultUI.RedSlots"] = 4;
        // Streaming: the mission slots, the donation icons.
        Wiring.Carries["StreamingMissionSelect.MissionPrefab"] = new[] { typeof(StreamingMissionSlot), typeof(UIHover) };
        Wiring.Counts["StreamingProgress.DonationIconPrefab"] = 3;
        // Special training: the options of a champion (train, random, a category each); the champions' rows are options too.
        Wiring.Counts["SpecialTrainingSelect.Subs"] = 7;
        Wiring.Carries["AthleteBrief.ExpSlot"] = Wiring.Carries["AthleteBrief.ExpSlot"].Append(typeof(SpecialTrainingSlot)).ToArray();
        // Mental training: three traits, their buttons and the change-all button; three effect spots.
        Wiring.Counts["MentalPropertySelect.PropertyTitle"] = Wiring.Counts["MentalPropertySelect.PropertyDesc"] = 3;
        Wiring.Counts["MentalPropertySelect.PropertyButtonText"] = 3;
        Wiring.Counts["MentalPropertySelect.PropertyButtons"] = 4;
        Wiring.Counts["MentalProgress.EffectPos"] = Wiring.Counts["MentalProgress.Pres"] = Wiring.Counts["MentalProgress.Afters"] = 3;
        // Interview: an answer button for each answer type.
        Wiring.Counts["InterviewAnswer.Answers"] = 4;
        // Recruit: a slot for each of the day's recruits; the slots refocus their popup.
        Wiring.Counts["RecruitPopup.Slots"] = 4;
        // The weekly activities' popups and the dialogs are closed with their object (FocusStack.Pop(true)) and opened again by
        // the code (Open, Modal.Init) without it: they carry a focus effect, so that closing leaves them in the scene, shown while
        // on the focus stack.
        Wiring.AddToKit(typeof(Ver2.PopupWindow), typeof(Syvovan.UI.FocusEffect));
        Wiring.Carries["Modal.YesNoModal"] = Wiring.Carries["Modal.OkModal"] = new[] { typeof(Syvovan.UI.FocusEffect) };
        Wiring.AddToKit(typeof(Ver2.RecruitPopup), typeof(Syvovan.UI.UIElement));
        // A recruit slot's buttons are on its pages: the try and its tabs on Try, the cancel on Progress, the contract and the
        // refusal on Result.
        foreach (var m in new[] { "TryRecruit", "OnLB", "OnRB" }) Wiring.ButtonOf["RecruitSlot." + m] = (c, args) => ((Ver2.RecruitSlot)c).Try.transform;
        Wiring.ButtonOf["RecruitSlot.Cancel"] = (c, args) => ((Ver2.RecruitSlot)c).Progress.transform;
        Wiring.ButtonOf["RecruitSlot.Recruit"] = Wiring.ButtonOf["RecruitSlot.Remove"] = (c, args) => ((Ver2.RecruitSlot)c).Result.transform;
        Wiring.ButtonOf["MentalPropertySelect.Select"] = (c, args) => ((MentalPropertySelect)c).PropertyButtons[int.Parse(args[0])];
    }

    // The keys that the editor gives the labels whose code sets only their parameters (SetBuildParam): the key, then its labels.
    static void LabelKeys()
    {
        var keys = new (string, string)[]
        {
            ("common.date", "MainHeader.Date MailHeader.Date PlayoffView.Dates"),
            ("common.competition", "MainHeader.Competition SaveSlot.LeagueName LoadSlot.LeagueName HistoryPerfSlot.CompetitionName"),
            ("common.weeks", "RecruitSlot.TryTerm RecruitSlot.ProgressTerm RecruitInfoPopup.Term EquipMakingPopup.Term EquipMakingSlot.RemainTime"),
            ("common.gold", "EquipResultPopup.Price"),
            ("common.count", "ContractNewsContents.StateLabel ScrimListUI.State SponserNewsContents.Count"),
            ("common.count_max", "MemberList.Count RosterContents.StateLabel"),
            ("athlete.age", "AthleteBrief.Age"),
            ("athlete.stat.property_detail", "AthletePropertySlot.Text"),
            ("awards.win_header", "AwardsScenario.WinnerHeader"),
            ("awards.up_header", "AwardsScenario.UpHeader"),
            ("awards.down_header", "AwardsScenario.DownHeader"),
            ("awards.kill_player", "AwardsScenario.KillPlayer"),
            ("awards.assist_player", "AwardsScenario.AssistPlayer"),
            ("champion_info.header", "ChampDetailInfoUI.Header"),
            ("champion_info.season", "ChampDetailInfoUI.SeasonDesc"),
            ("champion_info.skill_cool", "ChampDetailInfoUI.SkillCool BanPickInfo.SkillCooltime"),
            ("champion_info.banpick_rate", "ChampDetailInfoUI.BanpickRate"),
            ("champion_info.win_rate", "ChampDetailInfoUI.WinRate"),
            ("equip.cond", "ChangeEquipPopup.EquipCond ChangeEquipPopup.ViewCond"),
            ("equip.material_count", "EquipList.MaterialCounts"),
            ("equip.making.material_state", "MakingMaterialSlot.State"),
            ("history.header", "HistoryUI.Header"),
            ("history.total", "HistoryUI.Total"),
            ("history.league_win", "HistoryUI.LeagueWin"),
            ("history.league_second", "HistoryUI.LeagueSecond"),
            ("history.worlds_win", "HistoryUI.WorldsWin"),
            ("history.worlds_second", "HistoryUI.WorldsSecond"),
            ("history.win_streak", "HistoryUI.WinStreak"),
            ("history.lose_streak", "HistoryUI.LoseStreak"),
            ("history.max_kill", "HistoryUI.MaxKill"),
            ("history.best_kill", "HistoryPerfSlot.BestKillValue"),
            ("history.best_assist", "HistoryPerfSlot.BestAssistValue"),
            ("member.season", "MemberDetail.SeasonValue"),
            ("news.interview.from", "InterviewAsk.PreAsk"),
            ("news.interview.answer", "InterviewResult.Answer"),
            ("news.interview.response_line", "InterviewResponseSlot.Answer"),
            ("news.practice.result", "PracticeNewsContents.Result"),
            ("ranking.header", "RankList.Header"),
            ("ranking.playoff_header", "PlayoffList.Header"),
            ("ranking.record", "LeagueRankSlot.Record"),
            ("ranking.worlds_desc", "WorldsList.Desc"),
            ("save.playing", "SaveSlot.Playing LoadSlot.Playing"),
            ("save.state", "SaveSlot.State LoadSlot.State"),
            ("schedule.month", "ScheduleList.MonthLabel"),
            ("schedule.progress_month", "ProgressSchedule.MonthLabel"),
            ("schedule.week", "ScheduleSlot.WeekHeader"),
            ("sponser.item", "SponserList.Item SponserNewsContents.Item"),
            ("upgrade.info_warn", "UpgradePopup.InfoWarn"),
            ("weekly.cost", "MentalPropertySelect.CostView SpecialTrainingSelect.Cost"),
            ("weekly.state", "WeeklyPanel.State"),
            ("weekly.property.state", "MentalProgress.State"),
            ("weekly.property.select", "MentalPropertySelect.State"),
            ("weekly.stat.state", "SpecialProgress.State"),
            ("weekly.stat.change_result", "SpecialProgress.ChangeResult"),
            ("weekly.streaming.prob", "StreamingMissionSelect.Prob"),
            ("weekly.streaming.reward", "StreamingMissionSelect.Reward"),
            ("weekly.streaming.select", "StreamingMissionSelect.State"),
            ("weekly.streaming.state", "StreamingProgress.State"),
        };
        foreach (var (key, labels) in keys)
            foreach (var label in labels.Split(' ')) Wiring.Keys[label] = key;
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
        BuildPlusRows(plus);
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
        Windows.Clear();
        var manager = Wiring.Root<InGameManager>("InGameManager");
        manager.MatchScene = Match;
        manager.SeasonResultScene = SeasonResult;
        Wiring.Root<Ver2.MainHeader>("MainHeader");
        BuildPause(Wiring.Root<PauseHandler>("PauseHandler"));
        Wiring.Root<SaveButton>("SaveButton");
        Wiring.Root<Ver2.ToTitle>("ToTitle");
        // Set below to the training window's group, and the detail's brief, as the editor links them.
        Wiring.Leave.Add("InGameManager.Training");
        Wiring.Leave.Add("MemberNameChange.Brief");
        // The hub's popups, one of each.
        foreach (var t in typeof(Ver2.PopupWindow).Assembly.GetTypes()
                     .Where(t => typeof(Ver2.PopupWindow).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Ver2.PopupWindow)
                                 && t != typeof(Ver2.LoadUI) && t != typeof(NewGamePlusPanel)))
            if (typeof(Wiring).GetMethod(nameof(Wiring.Root)).MakeGenericMethod(t).Invoke(null, new object[] { t.Name, null }) is Component w && ShownOnStack.Contains(t))
                Windows.Add(w.GetComponent<CanvasGroup>());
        BuildHubScreens();
    }

    // The hub's windows whose Start binds keys (with the rename window), and the next-day popup, are inactive while closed, as their
    // code implies (SaveUI and ScrimListUI activate themselves to open, NextDay hides its popup): the host shows such a group
    // when it is pushed on the focus stack and hides it when it is popped, as the editor's open buttons and effects do. The other
    // windows stay active, as some start their routines while their code opens them.
    static readonly Type[] ShownOnStack = { typeof(Ver2.Trainings), typeof(Ver2.SaveUI), typeof(Ver2.MemberDetail), typeof(Ver2.MemberNameChange),
        typeof(Ver2.ScrimUI), typeof(Ver2.ChampDetailInfoUI), typeof(Ver2.TeamStat), typeof(Ver2.TeamStatMember), typeof(Ver2.RankList),
        typeof(Ver2.UpgradePopup), typeof(Ver2.EquipMakingPopup), typeof(Ver2.ScheduleList), typeof(Ver2.ChampInfoUI), typeof(Ver2.PlayoffList),
        typeof(Ver2.HistoryUI), typeof(RecruitInfoPopup), typeof(Ver2.RecruitPopup) };
    public static readonly System.Collections.Generic.List<CanvasGroup> Windows = new System.Collections.Generic.List<CanvasGroup>();

    static void BuildMatch() => BuildMatch<MatchHandler>();

    static T BuildMatch<T>() where T : MatchHandler
    {
        Wiring.Root<RectTransform>("ChampionInfoUI", "ChampionInfoUI");
        var handler = Wiring.Root<T>("MatchHandler");
        Wiring.Root<GameView>("GameView");
        // The locker room, a world object of the scene, is the one view that the room and its coach's chat play.
        Wiring.Root<Ver2.Ingame.Stadium.LockerRoomView>("LockerRoomView");
        var board = Wiring.Root<MatchRankBoard>("MatchRankBoard");
        board.InGameScene = InGame;
        board.EndingScene = Ending;
        board.gameObject.SetActive(false);
        return handler;
    }

    static void BuildSeasonResult()
    {
        Wiring.Root<AwardsScenario>("AwardsScenario").InGameScene = InGame;
    }

    // Each award's panel holds its labels and logos (Kill* in KillPanel, ...), the promoted and relegated teams are in Up and Down,
    // both in UpdownPanel; the panels are hidden until the code shows them for their award.
    static void ArrangeAwards()
    {
        var awards = GameObject.Find(nameof(AwardsScenario)).GetComponent<AwardsScenario>();
        var panels = new[] { ("Winner", awards.WinnerPanel), ("Kill", awards.KillPanel), ("Assist", awards.AssistPanel), ("Up", awards.Up), ("Down", awards.Down) };
        foreach (var f in typeof(AwardsScenario).GetFields())
            if (f.GetValue(awards) is Component part && part && panels.FirstOrDefault(p => f.Name.StartsWith(p.Item1)).Item2 is GameObject panel)
                Under(panel, part);
        Under(awards.UpdownPanel, awards.Up.transform, awards.Down.transform);
        foreach (var panel in new[] { awards.WinnerPanel, awards.KillPanel, awards.AssistPanel, awards.UpdownPanel }) panel.SetActive(false);
    }

    // The game's development scenes, played from the editor (after the game's scenes, whose build indices stay).
    static void RegisterTools()
    {
        Wiring.Counts["TestMatchHandler.BluePlayer"] = Wiring.Counts["TestMatchHandler.RedPlayer"] = 2;
        SceneManager.Register("TestStarterScene", () => Build(BuildTestStarter));
        SceneManager.Register("TestMatchScene", () => { Build(BuildTestMatch); ArrangeMatch(); });
        SceneManager.Register("BanpickTesterScene", () =>
        {
            Build(() =>
            {
                Wiring.Root<BanpickTester>("BanpickTester");
                BuildMatch();
            });
            ArrangeMatch();
        });
        SceneManager.Register("BanPickTestScene", () => Build(BuildBanPickTest));
    }

    // A fresh save in the semi-pro league, with gold to spend.
    static void BuildTestStarter()
    {
        var starter = Wiring.Root<TestStarter>("TestStarter");
        starter.Level = LeagueLevel.SemiPro;
        starter.Gold = 1000;
    }

    // Two athletes a side, with their champions; the tester's store gives the name table and the growth curves.
    static void BuildTestMatch()
    {
        Wiring.Root<BanpickTester>("BanpickTester");
        var handler = BuildMatch<TestMatchHandler>();
        handler.BlueChamp = new System.Collections.Generic.List<string> { "Knight", "Mage" };
        handler.RedChamp = new System.Collections.Generic.List<string> { "Archer", "Rogue" };
    }

    // The ban/pick AI's bench: 3 a side, a few matches, a light search.
    static void BuildBanPickTest()
    {
        var bench = Wiring.Root<Syvovan.Tool.BanPickTestHandler>("BanPickTestHandler");
        bench.Reset = true;
        bench.MatchCount = 4;
        bench.RandomCount = 2;
        bench.BlueMonteK = bench.RedMonteK = 100;
        bench.BlueStatMin = bench.RedStatMin = 5;
        bench.BlueStatMax = bench.RedStatMax = 15;
        bench.ExpMin = 0;
        bench.ExpMax = 50;
        bench.PatchRound = 1;
        bench.Patch = 99;
    }

    // The title's credits and New Game+, the hub's pause menu and its options: their editor values.
    static void RegisterMenus()
    {
        Wiring.Values["Credit.Speed"] = 100f;
        // The title's buttons and the NG+ panel get focus back when what covers them closes.
        Wiring.Carries["TitleHandler.Buttons"] = new[] { typeof(UIElement) };
        Wiring.Kit[typeof(NewGamePlusPanel)] = new[] { typeof(UIElement) };
        // The NG+ rows start at a normal game's options: Normal difficulty, 2 players, normal patches, classic champions, no ban/pick timer.
        Wiring.Values["NewGamePlusTerm.DefaultOption"] = Wiring.Values["NewGamePlusIntensity.DefaultOption"] = 1;
    }

    // A part of a panel, with those components.
    static GameObject Part(Transform parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    static T Root<T>(Transform parent, string name) where T : Component
    {
        var c = Wiring.Root<T>(name);
        c.transform.SetParent(parent, false);
        return c;
    }

    // The NG+ panel is shown by making it active (as Process and NewGamePanel.Close do), so its button (shown once a save exists)
    // activates it and opens it. Its six rows each hold a button per option (the button's index is the option); the ban/pick
    // time's buttons show their seconds.
    static void BuildPlusRows(NewGamePlusPanel plus)
    {
        GameObject.Find("NewGamePlusButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            plus.gameObject.SetActive(true);
            plus.Open();
        });
        var rows = new (Type, int)[] { (typeof(NewGamePlusDifficulty), 3), (typeof(NewGamePlusPlayerCount), 3), (typeof(NewGamePlusTerm), 3),
            (typeof(NewGamePlusIntensity), 3), (typeof(NewGamePlusChampion), 4), (typeof(NewGamePlusBanpick), 4) };
        foreach (var (type, count) in rows)
        {
            var row = (NewGamePlusOptions)typeof(Wiring).GetMethod(nameof(Wiring.Root)).MakeGenericMethod(type).Invoke(null, new object[] { type.Name, null });
            row.transform.SetParent(plus.transform, false);
            row.Container = Part(row.transform, "Container").transform;
            for (int i = 0; i < count; i++)
            {
                var button = Part(row.Container, "Option" + i, typeof(UnityEngine.UI.Button), typeof(UIHover), typeof(UIElement));
                if (row is NewGamePlusBanpick) Part(button.transform, "Text", typeof(I18nLabel)).GetComponent<I18nLabel>().text = "game_plus.time.contents";
            }
        }
    }

    // The pause menu and its options page start inactive. The menu's options button shows the page and pushes it (a GroupPusher);
    // the page holds the language, resolution, fullscreen and volume settings, each volume a slider linked to its AudioButton
    // with pad arrows (SoundButton), and a sound whose volume follows the effects' setting.
    static void BuildPause(PauseHandler pause)
    {
        pause.PauseUI = Part(pause.transform, "PauseUI", typeof(CanvasGroup));
        var option = pause.Option = Part(pause.transform, "Option", typeof(CanvasGroup));
        pause.PauseUI.SetActive(false);
        option.SetActive(false);
        var open = Root<OptionButton>(pause.PauseUI.transform, "OptionButton").gameObject;
        var pusher = open.AddComponent<GroupPusher>();
        open.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            option.SetActive(true);
            pusher.PushObject(option);
        });
        Root<LanguageButton>(option.transform, "LanguageButton");
        Root<ResolutionOption>(option.transform, "ResolutionOption");
        Root<FullscreenButton>(option.transform, "FullscreenButton");
        foreach (var key in new[] { "MasterVolume", "BGMVolume", "SFXVolume" })
        {
            var audio = Root<AudioButton>(option.transform, key);
            audio.Key = key;
            var slider = audio.Slider = Part(audio.transform, "Slider", typeof(UnityEngine.UI.Slider)).GetComponent<UnityEngine.UI.Slider>();
            slider.maxValue = 100;
            slider.onValueChanged.AddListener(v => audio.SetValue());
            foreach (var left in new[] { true, false })
            {
                var arrow = Root<SoundButton>(audio.transform, left ? "Left" : "Right");
                arrow.IsLeft = left;
                arrow.Audio = audio;
            }
        }
        Root<VolumeChanger>(option.transform, "Sound").Key = "SFXVolume";
    }

    // The hub's other screens (members, equipment and making, upgrades, schedule, standings, champion info, history and team
    // stats): the lists, slots and components their prefabs carry in the editor.
    static void HubScreens()
    {
        Wiring.Carries["MemberList.HeaderPrefab"] = new[] { typeof(I18nLabel) };
        Wiring.Counts["MemberSlot.Exps"] = 4;
        Wiring.Counts["MemberSlot.Stars"] = 5;
        Wiring.Counts["EquipList.Slots"] = Wiring.Counts["EquipList.MaterialCounts"] = 4;
        Wiring.Counts["EquipList.Makings"] = 3;
        foreach (var f in new[] { "EquipMakingSlot.Materials", "EquipMakingSlot.UsedCount", "EquipMakingPopup.Slots", "EquipMakingPopup.UsedState", "EquipMakingPopup.MaterialCounts" })
            Wiring.Counts[f] = 4;
        // Each making slot's Idx and each material slot's Type is its place in its list.
        Wiring.Indexed.Add("EquipMakingSlot.Idx");
        Wiring.Indexed.Add("MakingMaterialSlot.Type");
        Wiring.Counts["ScheduleList.Slots"] = 4;
        Wiring.Counts["ChampInfoUI.TagButtons"] = 6;
        Wiring.Counts["HistoryUI.Tabs"] = Wiring.Counts["HistoryUI.TabButtons"] = 2;
        // The worlds bracket: two slots a match, for the 8, 4, 2 and 1 matches of its rounds.
        Wiring.Counts["WorldsList.R16"] = 16;
        Wiring.Counts["WorldsList.R8"] = 8;
        Wiring.Counts["WorldsList.R4"] = 4;
        Wiring.Counts["WorldsList.Final"] = 2;
        // The match board's worlds bracket holds the same slots.
        foreach (var r in new[] { "R16", "R8", "R4", "Final" }) Wiring.Counts["MatchResultWorlds." + r] = Wiring.Counts["WorldsList." + r];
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

    // As in the scene, the hub's buttons (save, back to title, the standings, and an open button for each popup of the hub's
    // menu) sit in the group that the pause menu and the popups cover.
    static void ArrangeHub()
    {
        var manager = GameObject.Find(nameof(InGameManager)).GetComponent<InGameManager>();
        var main = manager.Main.transform;
        foreach (var name in new[] { nameof(SaveButton), nameof(Ver2.ToTitle), nameof(Ver2.RankingButton) })
            GameObject.Find(name).transform.SetParent(main, false);
        // The weekly panel opens from InGameManager.WeeklyButton (lit once no activity is left), which SetActivity hides on the days without them.
        manager.WeeklyButton.transform.SetParent(main, false);
        foreach (var t in new[] { typeof(UnityEngine.UI.Button), typeof(Syvovan.UI.UIElement), typeof(UIHover), typeof(WeeklyButton), typeof(Ver2.PopupOpenButton) }) manager.WeeklyButton.AddComponent(t);
        foreach (var popup in new[] { typeof(WeeklyPanel), typeof(Ver2.SponserList), typeof(Ver2.Trainings), typeof(Ver2.ScrimListUI), typeof(Ver2.RecruitPopup),
                     typeof(Ver2.MemberList), typeof(Ver2.EquipList), typeof(Ver2.UpgradePopup), typeof(Ver2.ScheduleList), typeof(Ver2.ChampInfoUI),
                     typeof(Ver2.HistoryUI), typeof(Ver2.TeamStat), typeof(Ver2.MailBox), typeof(Ver2.SaveUI) })
            (popup == typeof(WeeklyPanel) ? manager.WeeklyButton : Part(main, popup.Name + "Button", typeof(UnityEngine.UI.Button), typeof(Ver2.PopupOpenButton)))
                .GetComponent<Ver2.PopupOpenButton>().Window = GameObject.Find(popup.Name).GetComponent<Ver2.PopupWindow>();
        manager.Training = GameObject.Find(nameof(Ver2.Trainings)).GetComponent<CanvasGroup>();
        var detail = GameObject.Find(nameof(Ver2.MemberDetail)).GetComponent<Ver2.MemberDetail>();
        detail.NameChanger.Brief = detail.GetComponent<Ver2.AthleteBrief>();
        // The Done button of a stream, a special training and a mental training closes it.
        var stream = GameObject.Find(nameof(StreamingProgress)).GetComponent<StreamingProgress>();
        stream.Done.onClick.AddListener(stream.Close);
        var special = GameObject.Find(nameof(SpecialProgress)).GetComponent<SpecialProgress>();
        special.Done.onClick.AddListener(special.Close);
        var mentalProgress = GameObject.Find(nameof(MentalProgress)).GetComponent<MentalProgress>();
        mentalProgress.Done.onClick.AddListener(mentalProgress.Close);
        // The upgrade's warning shows once an upgrade's details name what it lacks.
        GameObject.Find(nameof(Ver2.UpgradePopup)).GetComponent<Ver2.UpgradePopup>().InfoWarn.gameObject.SetActive(false);
        // A making slot's progress bar and button are in its unlocked state, its time left in the bar, its button's label on the button.
        foreach (var making in GameObject.Find(nameof(Ver2.EquipList)).GetComponent<Ver2.EquipList>().Makings)
        {
            Under(making.NormalState, making.Progress.transform, making.Try.transform);
            Under(making.Progress, making.RemainTime);
            Under(making.Try, making.TryLabel);
        }
        // A recruit slot's pages hold their parts (TryTitle in Try, ..., DoneCost in Result); its athlete card (its AthleteBrief's parts) is the result page.
        foreach (var slot in GameObject.Find(nameof(Ver2.RecruitPopup)).GetComponent<Ver2.RecruitPopup>().Slots)
        {
            foreach (var f in typeof(Ver2.RecruitSlot).GetFields())
                if (f.GetValue(slot) is Component part && part && (f.Name.StartsWith("Try") ? slot.Try : f.Name.StartsWith("Progress") ? slot.Progress : f.Name == "DoneCost" ? slot.Result : null) is GameObject page)
                    part.transform.SetParent(page.transform, false);
            foreach (var f in typeof(Ver2.AthleteBrief).GetFields())
                if (f.GetValue(slot.GetComponent<Ver2.AthleteBrief>()) is Component part && part && part.transform.parent == slot.transform)
                    part.transform.SetParent(slot.Result.transform, false);
        }
        // A season row's best killer and assister sit in their blocks, which the row hides while the competition runs.
        var history = GameObject.Find(nameof(Ver2.HistoryUI)).GetComponent<Ver2.HistoryUI>();
        var perf = history.PerfPrefab.GetComponent<Ver2.HistoryPerfSlot>();
        Under(perf.BestKill, perf.BestKillLook, perf.BestKillName, perf.BestKillValue);
        Under(perf.BestAssist, perf.BestAssistLook, perf.BestAssistName, perf.BestAssistValue);
        // The history's tabs: the seasons with the titles, then the champions with the totals (hidden until chosen).
        Under(history.Tabs[0], history.PerfContainer, history.LeagueWin, history.LeagueSecond, history.WorldsWin, history.WorldsSecond);
        Under(history.Tabs[1], history.StatContainer, history.Total, history.WinStreak, history.LoseStreak, history.MaxKill);
        history.Tabs[1].SetActive(false);
        // A team's members and its matches are the team stats' two tabs.
        var members = GameObject.Find(nameof(Ver2.TeamStatMember)).GetComponent<Ver2.TeamStatMember>();
        Under(members.MemberPanel, members.View);
        Under(members.MatchPanel, members.Matches);
        // The special training's change result (its champions, values and line) is the change's done page.
        Under(special.ChangeDone, typeof(SpecialProgress).GetFields().Where(f => f.Name.StartsWith("Change")).Select(f => f.GetValue(special)).OfType<Component>().ToArray());
        // Each trait's button holds its label.
        var mental = GameObject.Find(nameof(MentalPropertySelect)).GetComponent<MentalPropertySelect>();
        for (int i = 0; i < 3; i++) Under(mental.PropertyButtons[i].gameObject, mental.PropertyButtonText[i]);
        // The header is hidden once the hub has ended; the next day's label is in the next panel.
        manager.HeaderUIs.Add(GameObject.Find(nameof(Ver2.MainHeader)));
        Under(manager.NextPanel, manager.NextLabel);
        // Closed at the start: the windows shown while on the focus stack (ShownOnStack), and the next-day and award-day popups.
        Windows.Add(manager.NextPopup);
        Windows.Add(manager.AwardPopup);
        foreach (var w in Windows) w.gameObject.SetActive(false);
    }

    // Puts those parts in that object, which the code shows and hides with them.
    public static void Under(GameObject block, params Component[] parts)
    {
        foreach (var part in parts) part.transform.SetParent(block.transform, false);
    }

    // The match scene past set 1 (surrender, the locker room, the league's result board) and the award day:
    // what their prefabs carry and how many entries their lists hold.
    static void RegisterLeague()
    {
        Wiring.Carries["MatchHandler.SurrenderUI"] = new[] { typeof(SurrenderUI) };
        Wiring.Carries["LockerRoomView.PlayerPrefab"] = new[] { typeof(LockerRoomPlayer), typeof(LockerRoomPeople) };
        Wiring.Carries["LockerRoomView.CoachPrefab"] = new[] { typeof(LockerRoomPeople) };
        Wiring.Carries["AwardsScenario.AthletePrefab"] = Wiring.Carries["AwardsScenario.CoachPrefab"] = new[] { typeof(SpriteRenderer), typeof(Animator) };
        foreach (var f in new[] { "Standing", "ChairSits", "Chairs", "CandSit", "CandEnds" }) Wiring.Counts["LockerRoomView." + f] = 4;
        Wiring.Counts["LockerRoomChat.Buttons"] = Wiring.Counts["MatchResultReward.Materials"] = 4;
        // The next day is the button of the next-day popup, or of the award-day popup, which also skips the awards; the coach's
        // answers are the chat's buttons.
        Wiring.ButtonOf["InGameManager.NextDay"] = (c, args) => ((InGameManager)c).AwardPopup.gameObject.activeSelf ? ((InGameManager)c).AwardPopup : ((InGameManager)c).NextPopup;
        Wiring.ButtonOf["InGameManager.SkipAward"] = (c, args) => ((InGameManager)c).AwardPopup;
        Wiring.ButtonOf["LockerRoomChat.Select"] = (c, args) => ((LockerRoomChat)c).Buttons[int.Parse(args[0])];
    }

    // As in the scene: each side's athlete slots sit under its panel, the coach's line and answers under the chat's
    // panel (hidden until Init shows it), the line-up panel is hidden until InitSelect opens it, and the ban/pick panel until the ban/pick starts.
    static void ArrangeMatch()
    {
        var handler = GameObject.Find("MatchHandler").GetComponent<MatchHandler>();
        foreach (var slot in handler.BlueAthletes) slot.transform.SetParent(handler.BluePanel, false);
        foreach (var slot in handler.RedAthletes) slot.transform.SetParent(handler.RedPanel, false);
        var chat = handler.LockerRoom.Chat;
        foreach (var label in chat.Buttons.Append(chat.Contents)) label.transform.SetParent(chat.Panel.transform, false);
        chat.Panel.SetActive(false);
        handler.SelectPanel.gameObject.SetActive(false);
        handler.BanPickPanel.SetActive(false);
        // The scene's main group lies on the focus stack from the start (as the hub's Main), under the strategy panel, which is
        // inactive until opened (it shows itself, FocusStack.Push(.., true)).
        GameObject.Find(nameof(FocusStack)).GetComponent<FocusStack>().Groups.Add(new GameObject("Main").AddComponent<CanvasGroup>());
        handler.StrategyPanel.gameObject.SetActive(false);
    }
}
