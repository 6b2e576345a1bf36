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
        RegisterLeague();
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
        SceneManager.Register(Match, () => { Build(BuildMatch); ArrangeMatch(); });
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
    }

    static void BuildMatch()
    {
        Wiring.Root<RectTransform>("ChampionInfoUI", "ChampionInfoUI");
        Wiring.Root<MatchHandler>("MatchHandler");
        Wiring.Root<GameView>("GameView");
        // The locker room, a world object of the scene, is the one view that the room and its coach's chat play.
        Wiring.Root<Ver2.Ingame.Stadium.LockerRoomView>("LockerRoomView");
        var board = Wiring.Root<MatchRankBoard>("MatchRankBoard");
        board.InGameScene = InGame;
        board.EndingScene = Ending;
        board.gameObject.SetActive(false);
    }

    static void BuildSeasonResult()
    {
        Wiring.Root<AwardsScenario>("AwardsScenario").InGameScene = InGame;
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
    }

    // As in the scene: each side's athlete slots sit under its panel, the coach's line and answers under the chat's
    // panel, and the line-up panel is hidden until InitSelect opens it.
    static void ArrangeMatch()
    {
        var handler = GameObject.Find("MatchHandler").GetComponent<MatchHandler>();
        foreach (var slot in handler.BlueAthletes) slot.transform.SetParent(handler.BluePanel, false);
        foreach (var slot in handler.RedAthletes) slot.transform.SetParent(handler.RedPanel, false);
        var chat = handler.LockerRoom.Chat;
        foreach (var label in chat.Buttons.Append(chat.Contents)) label.transform.SetParent(chat.Panel.transform, false);
        handler.SelectPanel.gameObject.SetActive(false);
    }
}
