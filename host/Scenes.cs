// The scenes the scripts load: each builder makes the scene's root objects with their editor values.
using System;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

static class Scenes
{
    public const string Title = "TitleScene", NewGame = "NewGameScene", InGame = "InGameScene",
        Match = "MatchScene", SeasonResult = "SeasonResultScene", Ending = "EndingScene";

    public static void Register()
    {
        Wiring.Counts["InGameManager.HousePrefab"] = 3;
        Wiring.Carries["InGameManager.HousePrefab"] = typeof(GamingHouse);
        Wiring.Carries["LoadUI.SlotPrefab"] = typeof(Ver2.LoadSlot);
        Wiring.Carries["MatchHandler.BanPickPanel"] = typeof(BanPickView);
        Wiring.Carries["AwardsScenario.AthletePrefab"] = typeof(HairMover);
        Wiring.Carries["AwardsScenario.CoachPrefab"] = typeof(Syvovan.CoachHairMover);
        Wiring.Counts["MatchHandler.BlueAthletes"] = Wiring.Counts["MatchHandler.RedAthletes"] = 4;
        Wiring.Counts["NewGamePanel.Symbols"] = Wiring.Counts["NewGamePanel.Hairs"] = 4;
        SceneManager.Register(Title, () => Build(BuildTitle));
        SceneManager.Register(NewGame, () => Build(BuildNewGame));
        SceneManager.Register(InGame, () => Build(BuildInGame));
        SceneManager.Register(Match, () => Build(BuildMatch));
        SceneManager.Register(SeasonResult, () => Build(BuildSeasonResult));
        SceneManager.Register(Ending, () => Build(() => Wiring.Root<Ver2.ToTitle>("ToTitle")));
    }

    static void Build(System.Action roots)
    {
        Wiring.Begin();
        var i18n = Wiring.Root<I18n>("I18n", "I18n");
        i18n.Json = AssetLoader.Get<TextAsset>("i18n");
        var input = Wiring.Root<InputHandler>("InputHandler", "InputHandler");
        input.gameObject.AddComponent<PlayerInput>();
        Wiring.Root<EventSystem>("EventSystem");
        Wiring.Root<FocusStack>("FocusStack");
        Wiring.Root<Modal>("Modal", "Modal");
        Wiring.Root<RectTransform>("Canvas", "Canvas");
        Wiring.Root<RectTransform>("ObjectPool", "ObjectPool");
        Wiring.Root<RectTransform>("ChampionInfoUI", "ChampionInfoUI");
        Wiring.Root<GameRunner>("GameRunner").IsRunSchedule = true;
        Wiring.Add<GogGalaxyManager>(Wiring.Root<SteamworksHandler>("SteamworksHandler"));
        roots();
        Wiring.WireRoots();
    }

    static void BuildTitle()
    {
        Wiring.Leave.Add("GameView.Handler");
        Wiring.Root<TitleHandler>("TitleHandler");
        Wiring.Root<Credit>("Credit");
        Wiring.Root<TitleGameRunner>("GameView");
        Wiring.Root<LoadButton>("NewGameButton").InGameScene = NewGame;
        Wiring.Root<RecentCheck>("LoadGameButton");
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
        var cut = Wiring.Root<CutScene>("CutScene");
        cut.RunTextSpeed = 0.03f;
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
        Wiring.Root<MatchHandler>("MatchHandler");
        Wiring.Root<GameView>("GameView");
        var board = Wiring.Root<MatchRankBoard>("MatchRankBoard");
        board.InGameScene = InGame;
        board.EndingScene = Ending;
    }

    static void BuildSeasonResult()
    {
        Wiring.Root<AwardsScenario>("AwardsScenario").InGameScene = InGame;
    }
}
