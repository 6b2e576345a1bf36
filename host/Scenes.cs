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
        HubScreens();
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

    // The hub's screens H7-H16 (interview, sponsors, training, scrim, streaming, special and mental training, recruit): the lists,
    // slots and parts that their editor objects hold.
    static void HubScreens()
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
        // Recruit: a slot for each of the day's recruits; the slots refocus their popup.
        Wiring.Counts["RecruitPopup.Slots"] = 4;
        // The weekly activities' popups and the dialogs are closed with their object (FocusStack.Pop(true)) and opened again by
        // the code (Open, Modal.Init) without it: they carry a focus effect, so that closing leaves them in the scene, shown while
        // on the focus stack.
        var popup = typeof(Ver2.PopupWindow);
        Wiring.Kit[popup] = (Wiring.Kit.TryGetValue(popup, out var had) ? had : Type.EmptyTypes).Append(typeof(Syvovan.UI.FocusEffect)).ToArray();
        Wiring.Carries["Modal.YesNoModal"] = Wiring.Carries["Modal.OkModal"] = new[] { typeof(Syvovan.UI.FocusEffect) };
        var recruit = typeof(Ver2.RecruitPopup);
        Wiring.Kit[recruit] = (Wiring.Kit.TryGetValue(recruit, out var kit) ? kit : Type.EmptyTypes).Append(typeof(Syvovan.UI.UIElement)).ToArray();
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
}
