/*
 * Runs the hub screen between days: it shows what comes next, routes controller buttons and
 * advances the calendar. Main sits at the bottom of FocusStack, and most actions first check that
 * Main is on top and that no news still needs confirming. An advance either simulates the due
 * matches and reloads the same scene, or moves the house to the stadium and loads the match or
 * season-result scene. Ended is set before any advance starts; from then on Update hides the hub
 * and every bound button stops working. The house object is rebuilt whenever the facility athlete
 * limit changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameManager : MonoBehaviour
{
    public Config Config;
    public TeamLogoConfig LogoConfig;
    public List<GameObject> HeaderUIs;

    public CanvasGroup Main;
    public CanvasGroup Training;

    public GameObject FirstSelected;
    public InputHandler Input;

    public string MatchScene;
    public string SeasonResultScene;

    public I18nLabel RoundLabel;
    public I18nLabel NextLabel;

    public Ver2.NewsPanel NewsPanel;

    public GameObject NextPanel;
    public CanvasGroup NextPopup;
    public CanvasGroup AwardPopup;
    public I18nLabel NextPopupLabel;

    public Ver2.ProgressSchedule Progress;

    public AudioClip BGM;

    public List<GameObject> HousePrefab;

    public Image Fade;

    public Ver2.NotificationHandler NotificationHandler;

    public GameObject WeeklyButton;
    public WeeklyPanel WeeklyPanel;

    /// <summary>
    /// Current house instance. Update destroys and replaces it when the level changes.
    /// </summary>
    private GamingHouse House;

    /// <summary>
    /// Index into HousePrefab, computed as (AthleteLimit - 6) / 2. For example, a limit of 10 gives
    /// index 2.
    /// </summary>
    private int HouseLevel;

    /// <summary>
    /// Set once an advance begins and left set until the scene reloads. It blocks input, label
    /// refreshes and a second NextDay.
    /// </summary>
    private bool Ended;

    /// <summary>
    /// Ensures NotificationHandler.Init runs once per scene load, and only after the news queue has
    /// emptied.
    /// </summary>
    private bool InitNoti;

    void Awake()
    {
        // Continue nulls the store before loading this scene; the most recent save is opened here.
        if (Store.Global == null)
            Store.Global = new Store(Config, PlayerPrefs.GetString("RecentPlaying"));
        // Makes Main the base of the focus stack. Every Top == Main check below depends on this.
        FocusStack.Push(Main, false);
    }

    private void Start()
    {
        if (InputHandler.IsPad)
        {
            InputHandler.Focused = FirstSelected;
        }

        var today = Store.Global.Get<TodayData>(0);
        // Uses the same formula as Update, so a limit of 8 picks HousePrefab[1]. The limit must be
        // at least 6, and the list needs a prefab for every level reached.
        HouseLevel = (today.Facility.AthleteLimit - 6) / 2;
        House = Instantiate(HousePrefab[HouseLevel]).GetComponent<GamingHouse>();
        House.Fade = Fade;

        AudioHandler.PlayBGM(BGM);

        // Every binding is disabled once Ended is set. B closes only on a gamepad while ESC always
        // closes, and X works only while the weekly button is visible.
        Input.BindButton(ButtonType.Y, h => !Ended, OpenNextPopup);
        Input.BindButton(ButtonType.B, h => !Ended && InputHandler.IsPad, Close);
        Input.BindButton(ButtonType.ESC, h => !Ended, Close);
        Input.BindButton(ButtonType.X, h => !Ended && WeeklyButton.activeSelf, OpenWeeklyPopup);

        SetNextLabel();
        SetActivity();
    }

    private void OpenWeeklyPopup()
    {
        if (FocusStack.Top != Main)
        {
            return;
        }

        WeeklyPanel.Open();
    }

    /// <summary>
    /// Shows the weekly button only on days without a player match. Even then it needs GamePlusData
    /// to exist, the season to be above 2021, or the day to be 10 or later. For example, season
    /// 2021 on day 9 with no GamePlusData keeps the button hidden.
    /// </summary>
    private void SetActivity()
    {
        TodayData today = Store.Global.Get<TodayData>(0);
        MatchSchedule next = Store.Global.QuerySingle<MatchSchedule>(delegate (MatchSchedule s)
        {
            // A match counts as the player's when either side has team ID 0.
            if (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0)
            {
                if (s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day)
                {
                    return true;
                }
            }
            return false;
        });
        bool byplayno;

        if (next != null)
        {
            byplayno = false;
        }
        else
        {
            bool gameplusAvailable = Store.Global.Get<GamePlusData>(0) != null || today.Time.Season > 2021 || today.Time.Day >= 10;

            if (gameplusAvailable)
            {
                byplayno = true;
            }
            else
            {
                byplayno = false;
            }
        }

        WeeklyButton.SetActive(byplayno);
    }

    /// <summary>
    /// These shortcuts each advance one day. Win and Lose go through the overload that forces the
    /// outcome type for the player's own match.
    /// </summary>
    private void AutoRandomPlay()
    {
        AutoPlay(GamePlayType.Random);
    }

    private void AutoWinPlay()
    {
        AutoRandomPlay(GamePlayType.Win);
    }

    private void AutoLosePlay()
    {
        AutoRandomPlay(GamePlayType.Lose);
    }

    /// <summary>
    /// Simulates every due match, then moves to the next day and reloads the scene. A match where
    /// the player is blue runs as Win, and a match where the player is red runs as Lose. Matches
    /// without the player run as Simulation in the player's competition and as Random elsewhere.
    /// </summary>
    private void AutoRun()
    {
        if (FocusStack.Top != Main)
        {
            return;
        }

        // Unconfirmed news blocks the advance, and the first such item is opened instead.
        List<News> noti = Store.Global.Get<TodayData>(0).NewsAll.Where(n => n.NeedConfirm).ToList();
        if (noti.Count > 0)
        {
            NewsPanel.Open(noti[0]);
            return;
        }

        TodayData today = Store.Global.Get<TodayData>(0);
        TeamInfo playerTeam = Store.Global.Get<TeamInfo>(0);

        // Set before the loop so that Update hides the hub from the next frame on.
        Ended = true;

        today.Time.Run = 1;
        // Selects every match of the current season dated today or earlier whose IsPlaying is
        // false. Earlier days that were skipped are therefore caught up as well.
        var targets = Store.Global.Query<MatchSchedule>(delegate (MatchSchedule s)
        {
            return !s.IsPlaying && s.Date.Season == today.Time.Season && s.Date.Day <= today.Time.Day;
        });

        foreach (var s in targets)
        {
            if (s.BlueTeam?.ID != 0 && s.RedTeam?.ID != 0)
            {
                if (s.Competition == playerTeam.Participating)
                {
                    GameRunner.RunAutoSchedule(s, true, GamePlayType.Simulation);
                }
                else
                {
                    GameRunner.RunAutoSchedule(s, false, GamePlayType.Random);
                }
            }
            else if (s.BlueTeam?.ID == 0)
            {
                GameRunner.RunAutoSchedule(s, true, GamePlayType.Win);
            }
            else if (s.RedTeam?.ID == 0)
            {
                GameRunner.RunAutoSchedule(s, true, GamePlayType.Lose);
            }
        }

        // The day advances only after all matches have run. Reloading the active scene then
        // rebuilds the hub for the new day.
        today.ToNext();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Works like AutoRun, but the player's result is forced to the given type. When the player is
    /// blue, the type is used as given. When the player is red, Win and Lose swap, and any other
    /// type becomes Win. Other matches in the player's competition use Stat, and other competitions
    /// use Random. Nothing happens once the player's competition has ended.
    /// </summary>
    private void AutoRandomPlay(GamePlayType type)
    {
        if (FocusStack.Top != Main)
        {
            return;
        }

        List<News> noti = Store.Global.Get<TodayData>(0).NewsAll.Where(n => n.NeedConfirm).ToList();
        if (noti.Count > 0)
        {
            NewsPanel.Open(noti[0]);
            return;
        }

        TodayData today = Store.Global.Get<TodayData>(0);

        TeamInfo playerTeam = Store.Global.Get<TeamInfo>(0);

        if (playerTeam.Participating.IsEnd)
        {
            return;
        }

        Ended = true;

        today.Time.Run = 1;
        var targets = Store.Global.Query<MatchSchedule>(delegate (MatchSchedule s)
        {
            return !s.IsPlaying && s.Date.Season == today.Time.Season && s.Date.Day <= today.Time.Day;
        });

        foreach (var s in targets)
        {
            // Each match run is timed inside its own PerfCheck scope, which is disposed when that
            // run finishes.
            using (new PerfCheck("run auto"))
            {
                if (s.Competition != playerTeam.Participating)
                {
                    GameRunner.RunAutoSchedule(s, false, GamePlayType.Random);
                }
                else if (s.BlueTeam?.ID == 0)
                {
                    GameRunner.RunAutoSchedule(s, false, type);
                }
                else if (s.RedTeam?.ID == 0)
                {
                    GameRunner.RunAutoSchedule(s, false, type == GamePlayType.Win ? GamePlayType.Lose : GamePlayType.Win);
                }
                else
                {
                    GameRunner.RunAutoSchedule(s, false, GamePlayType.Stat);
                }
            }
        }
        today.ToNext();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// AutoRandomPlay() calls this method with Random. In that case the first branch takes every
    /// match: Simulation in the player's competition and Random everywhere else.
    /// </summary>
    private void AutoPlay(GamePlayType type)
    {
        if (FocusStack.Top != Main)
        {
            return;
        }

        List<News> noti = Store.Global.Get<TodayData>(0).NewsAll.Where(n => n.NeedConfirm).ToList();
        if (noti.Count > 0)
        {
            NewsPanel.Open(noti[0]);
            return;
        }

        TodayData today = Store.Global.Get<TodayData>(0);

        TeamInfo playerTeam = Store.Global.Get<TeamInfo>(0);

        if (playerTeam.Participating.IsEnd)
        {
            return;
        }

        Ended = true;

        today.Time.Run = 1;
        var targets = Store.Global.Query<MatchSchedule>(delegate (MatchSchedule s)
        {
            return !s.IsPlaying && s.Date.Season == today.Time.Season && s.Date.Day <= today.Time.Day;
        });

        foreach (var s in targets)
        {
            if (type == GamePlayType.Random || s.BlueTeam?.ID != 0 || s.RedTeam?.ID != 0)
            {
                if (s.Competition == playerTeam.Participating)
                {
                    GameRunner.RunAutoSchedule(s, true, GamePlayType.Simulation);
                }
                else
                {
                    GameRunner.RunAutoSchedule(s, false, GamePlayType.Random);
                }
            }
            else if (s.BlueTeam?.ID == 0)
            {
                GameRunner.RunAutoSchedule(s, false, type);
            }
            else if (s.RedTeam?.ID == 0)
            {
                GameRunner.RunAutoSchedule(s, false, type == GamePlayType.Win ? GamePlayType.Lose : GamePlayType.Win);
            }
        }
        today.ToNext();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Update calls this method on every frame, so the labels follow the news count and today's
    /// schedule as they change. Pending news takes precedence and shows its count. Otherwise
    /// TodayType &amp; 7 picks the mode: 2 shows match labels, 3 shows award labels with the season
    /// year and the league of the last result, and any other value shows next-day labels.
    /// </summary>
    private void SetNextLabel()
    {
        TodayData today = Store.Global.Get<TodayData>(0);
        int remain = Store.Global.Get<TodayData>(0).NewsAll.Count(n => n.NeedConfirm);
        if (remain > 0)
        {
            NextLabel.text = "in_game.navigate.remain";
            NextLabel.SetBuildParam(new Dictionary<string, string> { { "count", remain.ToString() } });
            RoundLabel.text = "menu.progress_require";
        }
        else
        {
            RoundLabel.gameObject.SetActive(true);
            // Only the low three bits count. For example, TodayType 10 masks to 2.
            int type = today.TodayType & 7;

            if (type == 2)
            {
                MatchSchedule next = Store.Global.QuerySingle<MatchSchedule>(delegate (MatchSchedule s)
                {
                    if (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0)
                    {
                        if (s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day)
                        {
                            return true;
                        }
                    }
                    return false;
                });

                if (next == null)
                {
                    NextLabel.text = "in_game.navigate.next_day";
                    NextPopupLabel.text = "in_game.next_day";
                    RoundLabel.text = "menu.progress_empty";
                }
                else
                {
                    NextLabel.text = "in_game.navigate.next_match";
                    NextPopupLabel.text = "in_game.next_match";

                    // The opponent is whichever side is not ID 0. If BlueTeam is null, oppo is
                    // null and the name falls back to the "match.unknown" text.
                    TeamInfo oppo = next.BlueTeam != null && next.BlueTeam.ID == 0 ? next.RedTeam : next.BlueTeam;
                    RoundLabel.text = "in_game.navigate.round";
                    RoundLabel.SetBuildParam(new Dictionary<string, string> {
                        { "match", next.MatchInfo },
                        {"team", oppo?.Name ?? I18n.Info.Table.Get("match.unknown") },
                    });
                }
            }
            else if (type == 3)
            {
                NextLabel.text = "in_game.navigate.next_award";
                NextPopupLabel.text = "in_game.next_award";
                RoundLabel.text = "menu.progress_award";
                RoundLabel.SetBuildParam(new Dictionary<string, string>
                {
                    { "year", today.Time.Season.ToString()},
                    {"league", today.LastResult.Competition.Info.Name}
                });
            }
            else
            {
                NextLabel.text = "in_game.navigate.next_day";
                NextPopupLabel.text = "in_game.next_day";
                RoundLabel.text = "menu.progress_empty";
            }
        }
    }

    /// <summary>
    /// While Ended is set, this hides Main and the header UIs on every frame and does nothing else.
    /// Otherwise it refreshes the labels, opens queued news, starts notifications once, and keeps
    /// the house in step with the facility.
    /// </summary>
    void Update()
    {
        if (Ended)
        {
            Main.gameObject.SetActive(false);
            foreach (GameObject ui in HeaderUIs)
            {
                ui.SetActive(false);
            }
            return;
        }
        else
        {
            SetNextLabel();
        }

        var today = Store.Global.Get<TodayData>(0);

        // Opens at most one news item per frame, and only while Main is on top. Each opened item
        // is removed from the queue.
        if (today.News.Count > 0 && FocusStack.Top == Main)
        {
            NewsPanel.Open(today.News[0]);
            today.News.RemoveAt(0);
        }

        if (today.News.Count == 0 && FocusStack.Top == Main && !InitNoti)
        {
            NotificationHandler.Init();
            InitNoti = true;
        }

        // For example, raising AthleteLimit from 8 to 10 moves the level from 1 to 2. The old
        // house is destroyed and HousePrefab[2] is created with the same Fade.
        var level = (today.Facility.AthleteLimit - 6) / 2;
        if (level != HouseLevel)
        {
            HouseLevel = level;
            Destroy(House.gameObject);
            House = Instantiate(HousePrefab[HouseLevel]).GetComponent<GamingHouse>();
            House.Fade = Fade;
        }
    }

    /// <summary>
    /// Closing depends on what is on top of the focus stack. On Main it pops every object tagged
    /// SubMenu in the scene. On Training it does nothing. Any other group is closed as a popup
    /// window when it is one, and is otherwise popped from the stack.
    /// </summary>
    public void Close()
    {
        var top = FocusStack.Top;

        if (top == Main)
        {
            // close sub menu
            var menus = GameObject.FindGameObjectsWithTag("SubMenu");
            foreach (var m in menus)
            {
                m.GetComponent<SubMenu>().Pop(true);
            }
        }
        else if (top == Training)
        {
            return;
        }
        else
        {
            var popup = top.GetComponent<Ver2.PopupWindow>();
            if (popup)
            {
                popup.Close();
            }
            else
            {
                // Passes false when the group carries an ActiveWhenPop component, and true
                // otherwise.
                FocusStack.Pop(!top.GetComponent<ActiveWhenPop>());
            }
        }
    }

    /// <summary>
    /// Uses the same guards as the advance methods. On an award day (type 3) it pushes AwardPopup,
    /// and on any other day it pushes NextPopup.
    /// </summary>
    public void OpenNextPopup()
    {
        if (FocusStack.Top != Main)
        {
            return;
        }

        List<News> noti = Store.Global.Get<TodayData>(0).NewsAll.Where(n => n.NeedConfirm).ToList();
        if (noti.Count > 0)
        {
            NewsPanel.Open(noti[0]);
            return;
        }

        if ((Store.Global.Get<TodayData>(0).TodayType & 7) == 3)
        {
            FocusStack.Push(AwardPopup);
        }
        else
        {
            FocusStack.Push(NextPopup);
        }
    }

    public void NextDay()
    {
        // The Ended guard ensures that repeated clicks start only one routine.
        if (Ended)
        {
            return;
        }

        Ended = true;

        NextPanel.SetActive(false);

        NextPopup.gameObject.SetActive(false);
        StartCoroutine(RunNextDayRoutine());
    }

    public void SkipAward()
    {
        StartCoroutine(SkipAwardRoutine());
    }

    /// <summary>
    /// Sets Ended without checking it first. It shows progress fixed at 1 and then reloads the
    /// scene.
    /// </summary>
    IEnumerator SkipAwardRoutine()
    {
        Ended = true;

        TodayData today = Store.Global.Get<TodayData>(0);

        var matches = Store.Global.Query<MatchSchedule>(delegate (MatchSchedule s)
        {
            return s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day;
        });

        today.Time.Run = 1;
        yield return RunProgress(() => 1);

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Chooses how the day ends from TodayType &amp; 7, using the same modes as SetNextLabel.
    /// </summary>
    IEnumerator RunNextDayRoutine()
    {
        TodayData today = Store.Global.Get<TodayData>(0);

        TeamInfo playerTeam = Store.Global.Get<TeamInfo>(0);

        int type = today.TodayType & 7;
        if (type == 2)
        {
            MatchSchedule next = Store.Global.QuerySingle<MatchSchedule>(delegate (MatchSchedule s)
            {
                if (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0)
                {
                    if (s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day)
                    {
                        return true;
                    }
                }
                return false;
            });

            if (next == null)
            {
                var nexts = Store.Global.Query<MatchSchedule>(s => s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day);
                today.Time.Run = 1;
                // Progress is the average of the Progress values of today's matches. For example,
                // two matches at 0.5 and 1 show 0.75.
                yield return RunProgress(() => nexts.Sum(n => n.Progress) / nexts.Count);

                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            else
            {
                // The player has a match today. The house animation plays first, and its callback
                // loads the match scene.
                House.MoveToStadium(() =>
                {
                    SceneManager.LoadScene(MatchScene);
                });
            }
        }
        else if (type == 3)
        {
            House.MoveToStadium(() =>
            {
                // On an award day, the day advances inside the callback, just before the
                // season-result scene loads.
                today.ToNext();
                SceneManager.LoadScene(SeasonResultScene);
            });
        }
        else
        {
            // Ordinary day: progress stays at 1, then the same scene reloads.
            yield return RunProgress(() => 1);

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// Opens the progress view and waits for RunRoutine to finish. It passes a SeasonTime built
    /// from today's season and day, rather than today.Time itself.
    /// </summary>
    IEnumerator RunProgress(System.Func<float> prog)
    {
        Progress.Open();

        var today = Store.Global.Get<TodayData>(0);

        SeasonTime time = new SeasonTime(today.Time.Season, today.Time.Day);

        yield return Progress.RunRoutine(prog, time);
    }
}
