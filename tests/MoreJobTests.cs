/*
 * These UI tests build screens through World.Screen and World.Prefab and drive them by calling
 * their methods directly. They cover a news item awaiting an answer, stepping through languages,
 * pausing and going back to the title, and surrendering a practice set. OnScreens sets up the
 * focus stack and event system, runs the test body, then restores Time.timeScale and destroys
 * every screen made through Make. SceneAsked captures Console.Error while an action runs and
 * returns the name quoted after "Scene".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Store.Global")]
public class MoreJobTests
{
    /// <summary> The scene act asks for: no scene is registered here, so the stand-in logs the name Unity would. </summary>
    static string SceneAsked(System.Action act)
    {
        // The old error writer is restored in finally, so a throwing action still leaves
        // Console.Error as it was. The method returns an empty string when no scene message was
        // written.
        var old = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(old); }
        return Regex.Match(log.ToString(), "Scene '([^']*)'").Groups[1].Value;
    }

    /// <summary>
    /// This static list is shared by all tests in the class, and OnScreens clears it after every
    /// run.
    /// </summary>
    static readonly List<Component> s_Made = new List<Component>();

    /// <summary> A screen (World.Screen) taken down again when the test ends, so no later frame runs it. </summary>
    static T Make<T>() where T : Component
    {
        var made = World.Screen<T>();
        s_Made.Add(made);
        return made;
    }

    /// <summary> Runs body with the focus stack and event system every screen pushes onto, then takes its screens down. </summary>
    static void OnScreens(System.Action body)
    {
        Make<Syvovan.UI.FocusStack>();
        Make<UnityEngine.EventSystems.EventSystem>();
        try { body(); }
        finally
        {
            // The pause test stops time. Restoring timeScale here keeps a failed assertion from
            // leaving later tests with a frozen clock.
            Time.timeScale = 1;
            // Each component's parent object is destroyed at once, together with every child under
            // it.
            s_Made.ForEach(c => UnityEngine.Object.DestroyImmediate(c.transform.parent.gameObject));
            s_Made.Clear();
        }
    }

    [Fact]
    public void NewsWaitingForAnAnswerOpensInsteadOfTheNextDayUntilAnswered() => OnScreens(() =>
    {
        var today = World.NewGame();
        // The first ToNext of a new game must leave exactly one news item that needs confirmation,
        // and it must be a PracticeNews.
        today.ToNext();
        var news = Assert.IsType<PracticeNews>(Assert.Single(today.NewsAll, n => n.NeedConfirm));
        var hub = Make<InGameManager>();
        var body = World.Prefab<Ver2.PracticeNewsContents>();
        body.GetComponent<Ver2.PracticeNewsContents>().TeamSlot = World.Prefab<Ver2.PracticeNewsSlot>();
        body.GetComponent<Ver2.PracticeNewsContents>().Confirm.AddComponent<Button>();
        var config = ScriptableObject.CreateInstance<NewsConfig>();
        // Only the prefab at the news item's Type is replaced by the prepared body. Every other
        // entry keeps the panel's existing prefab.
        config.NewsByType = hub.NewsPanel.Config.NewsByType.Select((p, i) => i == news.Type ? body : p).ToList();
        hub.NewsPanel.Config = config;
        var scroll = hub.NewsPanel.View.GetComponent<ScrollRect>();
        // The scroll view scrolls its own rect and gets a scrollbar, so the panel can lay out its
        // content.
        scroll.content = scroll.viewport = hub.NewsPanel.View.GetComponent<RectTransform>();
        scroll.verticalScrollbar = hub.NewsPanel.View.gameObject.AddComponent<Scrollbar>();

        // With an answer pending, OpenNextPopup brings the news panel to the top of the focus
        // stack instead of the next-day popup.
        hub.OpenNextPopup();
        Assert.Same(hub.NewsPanel.GetComponent<CanvasGroup>(), Syvovan.UI.FocusStack.Top);
        var shown = hub.NewsPanel.View.Data.Single().GetComponent<Ver2.PracticeNewsContents>();
        shown.Toggle(news.Teams[0]);
        shown.ConfirmNews();
        hub.Close();
        // Once the first team is chosen and the news confirmed and closed, a second OpenNextPopup
        // shows the next-day popup.
        hub.OpenNextPopup();

        Assert.False(news.NeedConfirm);
        Assert.Same(hub.NextPopup, Syvovan.UI.FocusStack.Top);
    });

    [Fact]
    public void LanguageStepsBothWaysAroundTheListAndLabelsReadTheChosenOne() => OnScreens(() =>
    {
        World.NewGame();
        PlayerPrefs.SetString("Language", "ko");
        var button = Make<LanguageButton>();
        try
        {
            button.Start();
            // One Left from "ko" gives "en", whose option label reads English. Another Left gives
            // "ru", and two Rights from there return to "ko".
            button.Left();
            Assert.Equal(("en", "English"), (PlayerPrefs.GetString("Language"), button.Option.text));
            button.Left();
            Assert.Equal("ru", PlayerPrefs.GetString("Language"));
            button.Right();
            button.Right();
            Assert.Equal("ko", PlayerPrefs.GetString("Language"));
        }
        finally { PlayerPrefs.SetString("Language", "en"); }
    });

    [Fact]
    public void PauseStopsTimeClosesOptionsFirstAndQuitOrToTitleGoesToTheTitle() => OnScreens(() =>
    {
        World.NewGame();
        var pause = Make<PauseHandler>();
        pause.PauseUI.AddComponent<CanvasGroup>();
        pause.Option.AddComponent<CanvasGroup>();
        pause.PauseUI.SetActive(false);
        pause.Option.SetActive(false);
        var modal = Make<Syvovan.UI.Modal>();
        // The modal is tagged "Modal" before ToTitle runs.
        modal.tag = "Modal";

        pause.TogglePause();
        Assert.Equal((0f, true), (Time.timeScale, pause.PauseUI.activeSelf));
        // With the options panel pushed on the focus stack, the next toggle closes only the
        // options. The pause screen stays open and time stays stopped.
        Syvovan.UI.FocusStack.Push(pause.Option.GetComponent<CanvasGroup>(), true);
        pause.TogglePause();
        Assert.Equal((0f, true, false), (Time.timeScale, pause.PauseUI.activeSelf, pause.Option.activeSelf));
        // The third toggle resumes play, with time scale 1 and the pause screen hidden.
        pause.TogglePause();
        Assert.Equal((1f, false), (Time.timeScale, pause.PauseUI.activeSelf));

        pause.TogglePause();
        // Quit from a paused game asks for TitleScene and sets the time scale back to 1.
        Assert.Equal("TitleScene", SceneAsked(pause.Quit));
        Assert.Equal(1f, Time.timeScale);
        Make<Ver2.ToTitle>().Click();
        Assert.Same(modal.YesNoModal, Syvovan.UI.FocusStack.Top);
        // ToTitle does not leave at once: it opens the yes/no modal, and only its yes button asks
        // for TitleScene.
        Assert.Equal("TitleScene", SceneAsked(modal.YesButton.onClick.Invoke));
    });

    /// <summary> The match screen, its set-up (Init, as Start runs it) and the set's Game reachable. </summary>
    class Handler : MatchHandler
    {
        /// <summary>
        /// Begin runs the protected Init and Now exposes the protected Game, so the test can set up
        /// and fill a set without Start.
        /// </summary>
        public void Begin() => Init();
        public Game Now => Game;
    }

    [Fact]
    public void SurrenderGivesTheSetAndThePracticeSeriesToTheOpponent() => OnScreens(() =>
    {
        var today = World.NewGame();
        today.ToNext();
        // The day-2 match becomes a practice series by taking the practice news's first team as
        // its blue side.
        var match = Store.Global.QuerySingle<MatchSchedule>(s => s.Date.Day == 2);
        var news = today.NewsAll.OfType<PracticeNews>().Single();
        match.BlueTeam = news.Teams[0];
        var handler = Make<Handler>();
        handler.BluePanel.gameObject.AddComponent<CanvasGroup>();
        handler.RedPanel.gameObject.AddComponent<CanvasGroup>();
        handler.ResultPanel.gameObject.AddComponent<CanvasGroup>();
        handler.Intro.Setter = new Ver2.Ingame.Stadium.CameraSetter();
        var camera = Make<Camera>();
        camera.tag = "MainCamera";
        // Four athlete slots are made for each side, each linked to the handler, before Begin
        // fills them.
        foreach (var (slots, team) in new[] { (handler.BlueAthletes, TeamType.Blue), (handler.RedAthletes, TeamType.Red) })
            for (int i = 0; i < 4; i++)
            {
                var slot = Make<MatchAthleteSlot>();
                slot.gameObject.AddComponent<UIHover>();
                slot.Brief.Exp = slot.Brief.Prop = null;
                slot.PropSlot = World.Prefab<Ver2.MemberPropertySlot>();
                slot.MatchHandler = handler;
                slot.Team = team;
                slots.Add(slot);
            }
        handler.Begin();
        var pool = Store.Global.Config.Game.GetChampionsByPatch(today.Patch).Select(c => c.Name).ToList();
        // Blue takes even pool entries and red takes odd ones, so no champion name is used twice.
        for (int i = 0; i < match.PlayerCount; i++)
        {
            handler.Now.AddChampion(pool[2 * i], TeamType.Blue, handler.BlueAthletes[i].GetInfo());
            handler.Now.AddChampion(pool[2 * i + 1], TeamType.Red, handler.RedAthletes[i].GetInfo());
        }

        handler.Surrender();
        handler.CloseMatch(false);

        // After the surrender and close, the match is marked as played and the blue side holds the
        // only set, 1–0.
        Assert.Equal((true, 1, 0), (match.IsPlaying, match.BlueScore, match.RedScore));
    });
}
