/*
 * Runs one match series from team select through ban/pick, lineup swap and live play to the result
 * screen, tracking the step in Phase. Team ID 0 is the player's team throughout. Init finds
 * today's schedule entry that includes the player's team, or falls back to the practice schedule.
 * Team1 and Team2 stay fixed for the series, while BlueTeam and RedTeam change sides each set
 * based on Set parity. Each set, InitDefaultInfo rebuilds the Game simulation and the MonteBanPick
 * engine, which the ban/pick UI then drives. EndMatch or Surrender records the set, and CloseMatch
 * either ends the series or moves Set on to the locker room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Banpick;
using Newtonsoft.Json;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Syvovan.UI;
using Ver2.Ingame.Stadium;

public class MatchHandler : MonoBehaviour
{
    public Config Config;
    public CameraSetter Setter;
    public GameView View;
    public InputHandler Input;
    public List<MatchAthleteSlot> BlueAthletes;
    public List<MatchAthleteSlot> RedAthletes;
    public RectTransform BluePanel;
    public RectTransform RedPanel;
    public GameObject Blocked;
    public MatchPhase Phase;
    public GameObject Swap;
    public SwapHandler SwapHandler;
    public AudioClip BanPick;
    public AudioClip Battle;

    /// <summary>
    /// Simulation for the current set. It is rebuilt in InitDefaultInfo and read at set end by
    /// ChampionPatch, AdjustNetwork and SaveStat.
    /// </summary>
    protected Game Game;
    /// <summary>
    /// Ban/pick search engine, rebuilt each set. It is given both lineups and every ban and pick,
    /// so AutoBan, AutoPick and GetBest see the current draft.
    /// </summary>
    private MonteBanPick Banpick;

    /// <summary>
    /// Kill counts for the current set, by side colour. They are reset to 0 in InitDefaultInfo and
    /// raised through OnKill.
    /// </summary>
    public int BlueScore;
    public int RedScore;

    /// <summary>
    /// Set wins per fixed team across the whole series; they are never reset here. Their sum plus 1
    /// is the set number given to Game, and CloseMatch compares each with WinMatch.
    /// </summary>
    private int Team1Match;
    private int Team2Match;
    /// <summary>
    /// Series kill totals per fixed team, built up from set scores in EndMatch and Surrender and
    /// passed to Match.ApplyMatchResult.
    /// </summary>
    private int Team1Kill;
    private int Team2Kill;

    /// <summary>
    /// Reset to 0 each set; if it is still 0 at EndMatch in a 4-player match, the "Unfair" stat and
    /// achievement are granted.
    /// </summary>
    public int EnemyUltOn;

    [NonSerialized]
    private TeamInfo Team1;

    [NonSerialized]
    private TeamInfo Team2;

    /// <summary>
    /// Team1 plays blue in odd sets and red in even sets. For example, in set 2 Team2 is blue.
    /// </summary>
    public TeamInfo BlueTeam
    {
        get
        {
            if (Set % 2 == 0)
                return Team2;
            return Team1;
        }
    }

    public TeamInfo RedTeam
    {
        get
        {
            if (Set % 2 == 0)
                return Team1;
            return Team2;
        }
    }

    /// <summary>
    /// Interleaved per slot as blue0, red0, blue1, red1, and so on, covering only the first
    /// PlayerCount slots.
    /// </summary>
    public List<Athlete> AthleteInGame
    {
        get
        {
            var athletes = new List<Athlete>();
            for (var i = 0; i < Match.PlayerCount; i++)
            {
                athletes.Add(BlueAthletes[i].GetInfo());
                athletes.Add(RedAthletes[i].GetInfo());
            }

            return athletes;
        }
    }

    public StadiumIntro Intro;
    public MatchResultPanel ResultPanel;
    public MatchSelectPanel SelectPanel;
    public StrategyPanel StrategyPanel;
    public LockerRoom LockerRoom;
    public GameObject BanPickPanel;
    public MatchHeader HeadPanel;
    public MatchRankBoard FinalResult;
    public MatchKillLogList KillLogList;
    public TutorialHandler Tutorial;

    public GameObject Extend;

    public RectTransform ExtendBar;
    public RectTransform ExtendBG;
    public GameObject SuddenDeath;
    public RectTransform ExtendNumber;
    public GameObject SurrenderUI;

    public GameObject ExtendEffect;
    public GameObject SuddenDeathEffect;

    public GameObject Downsampling;

    /// <summary>
    /// Athletes on court in the series' first set, captured by StartMatch. It stays null until
    /// then, and IsChange reads it.
    /// </summary>
    [NonSerialized]
    private HashSet<Athlete> FirstPlayer;

    [NonSerialized]
    protected MatchSchedule Match;

    /// <summary>
    /// The schedule query matches the entry where either side has ID 0 and whose season and day
    /// equal today's. If there is none, the practice schedule with key 0 is used.
    /// </summary>
    protected virtual void Init()
    {
        var today = Store.Global.Get<TodayData>(0);
        today.Time.Run = 1;
        Match = Store.Global
            .QuerySingle<MatchSchedule>(s => (s.BlueTeam?.ID == 0 || s.RedTeam?.ID == 0)
              && s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day);
        if (Match == null)
            Match = Store.Global.Get<PracticeMatchSchedule>(0);

        Team1 = Match.BlueTeam;
        Team2 = Match.RedTeam;

        WinMatch = Match.NeedWin;

        InitDefaultInfo();
        Intro.Run(Match);
    }

    /// <summary>
    /// Y advances the phase through Process. The View button opens strategy only while Ready and
    /// with no focus context open.
    /// </summary>
    private void Start()
    {
        AudioHandler.PlayBGM(BanPick);
        Input.BindButton(ButtonType.Y, 0, Process);
        Input.BindButton(ButtonType.View, h => Phase == MatchPhase.Ready && FocusStack.Context == null, OpenStrategy);

        Init();
    }

    /// <summary>
    /// The select panel stays non-interactive until the tutorial callback runs. That callback also
    /// sets Phase to Select, so Process ignores Y until then.
    /// </summary>
    public void InitSelect()
    {
        AudioHandler.PlayBGM(BanPick);
        InitDefaultInfo();
        SelectPanel.Init(Match, Set);
        Phase = MatchPhase.Tutorial;

        SelectPanel.GetComponent<CanvasGroup>().interactable = false;
        Tutorial.Select(() =>
        {
            SelectPanel.GetComponent<CanvasGroup>().interactable = true;
            Phase = MatchPhase.Select;
            if (InputHandler.IsPad)
                SelectPanel.GetComponent<UIElement>().TriggerFocus();
        });
    }

    /// <summary>
    /// Per-set reset, called again by InitBanpick after InitSelect. Scores and EnemyUltOn go to 0,
    /// the header shows blue's and red's series wins, and the overtime UI is hidden.
    /// </summary>
    private void InitDefaultInfo()
    {
        var athleteCount = Match.PlayerCount;
        WinMatch = Match.NeedWin;
        BlueScore = 0;
        RedScore = 0;
        EnemyUltOn = 0;

        HeadPanel.InitTeam(BlueTeam, RedTeam);
        HeadPanel.UpdateSetInfo(Match);
        HeadPanel.RebuildScore(BlueScore, RedScore);
        HeadPanel.RebuildMatch(WinMatch, Team1 == BlueTeam ? Team1Match : Team2Match, Team1 == RedTeam ? Team1Match : Team2Match);
        
        View.ResetAll();
        BluePanel.GetComponent<CanvasGroup>().interactable = false;
        RedPanel.GetComponent<CanvasGroup>().interactable = false;

        HeadPanel.RoundInfo.gameObject.SetActive(true);
        Extend.SetActive(false);
        ExtendBar.sizeDelta = new Vector2(ExtendBG.rect.width, ExtendBar.sizeDelta.y);
        ExtendNumber.gameObject.SetActive(false);
        SuddenDeath.SetActive(false);

        if (this.SurrenderUI)
            this.SurrenderUI.SetActive(false);

        var patch = Store.Global.Get<TodayData>(0).Patch;
        // The network is keyed by the opponent's ID, meaning whichever side isn't 0. AdjustNetwork
        // uses the same key at set end.
        var withBlueTeamID = (BlueTeam.ID == 0 ? RedTeam.ID : BlueTeam.ID);
        var bn = Store.Global.GetNetwork(withBlueTeamID);
        // Search depth comes from the competition info, or is 1000 without a competition. Each
        // engine gets its own random seed in [0, 100000000).
        Banpick = new MonteBanPick(bn, Config.Game, patch, new RandomWrapper(UnityEngine.Random.Range(0, 100000000)), athleteCount, Match.Competition == null ? 1000 : Match.Competition.Info.BanpickDepth);
        Banpick.SetStrategy(BlueTeam.Strategy, RedTeam.Strategy);

        // The set number passed here is wins so far plus 1; at 1-1 it is 3.
        Game = new Game(athleteCount, Team1Match + Team2Match + 1, Config.Game, BlueTeam, RedTeam, new RandomWrapper(UnityEngine.Random.Range(0, 100000000)));

        // The UI has four slots per side, and slots from PlayerCount up are hidden. For example, a
        // PlayerCount of 3 hides slot 3.
        for (var i = athleteCount; i < 4; i++)
        {
            BlueAthletes[i].gameObject.SetActive(false);
            RedAthletes[i].gameObject.SetActive(false);
        }

        // Slots take the team's FirstTeam athletes in roster order, so each team needs at least
        // PlayerCount of them or the indexing below throws.
        var strikerBlue = BlueTeam.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();
        var strikerRed = RedTeam.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();

        for (var i = 0; i < athleteCount; i++)
        {
            BlueAthletes[i].Init(strikerBlue[i]);
            RedAthletes[i].Init(strikerRed[i]);
            Banpick.Add(strikerBlue[i], TeamType.Blue);
            Banpick.Add(strikerRed[i], TeamType.Red);
        }

        // Parks the ban/pick panel one panel-height below its rest position so InitBanpickRoutine
        // can slide it up to y = 0.
        var bp = BanPickPanel.GetComponent<RectTransform>();
        bp.anchoredPosition = new Vector2(0, -bp.rect.height);
    }

    private void TestMode()
    {
        View.PlaySpeed = 10;
    }

    /// <summary>
    /// Snaps both side panels to x = 0 and hides only the given team's panel.
    /// </summary>
    public void ResetPanelPos(TeamType team)
    {
        BluePanel.anchoredPosition = new Vector2(0, BluePanel.anchoredPosition.y);
        RedPanel.anchoredPosition = new Vector2(0, RedPanel.anchoredPosition.y);

        if (team == TeamType.Blue)
            BluePanel.gameObject.SetActive(false);
        else
            RedPanel.gameObject.SetActive(false);
    }

    public void InitBanpick()
    {
        InitDefaultInfo();

        var patch = Store.Global.Get<TodayData>(0).Patch;
        // The view is told which side the player is on: Blue when BlueTeam has ID 0, otherwise
        // Red.
        BanPickPanel.GetComponent<BanPickView>().Init(Match.PlayerCount, patch, BlueTeam.ID == 0 ? TeamType.Blue : TeamType.Red);
        SelectPanel.gameObject.SetActive(false);
        this.StrategyPanel.gameObject.SetActive(false);
        BanPickPanel.SetActive(true);
        BluePanel.gameObject.SetActive(true);
        RedPanel.gameObject.SetActive(true);
        StartCoroutine(InitBanpickRoutine());
    }

    /// <summary>
    /// First the Blocked overlay fades to opaque over 0.6 s, then the side panels slide to x = 0
    /// and the header moves down. After 1 s the camera is set, the intro is hidden and the ban/pick
    /// panel slides into place. After another 0.5 s the tutorial runs, and its callback enters the
    /// BanPick phase.
    /// </summary>
    private IEnumerator InitBanpickRoutine()
    {
        Blocked.SetActive(true);
        var blockImg = Blocked.GetComponent<Image>();
        blockImg.color = new Color(blockImg.color.r, blockImg.color.g, blockImg.color.b, 0);
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 0.6f, 
            (alpha) =>
            {
                blockImg.color = new Color(blockImg.color.r, blockImg.color.g, blockImg.color.b, alpha);
            }
        );

        var bcMove = UIAnimations.Move(BluePanel, BluePanel.anchoredPosition, new Vector2(0, BluePanel.anchoredPosition.y), EasingFunction.Ease.EaseOutCirc, 0.6f, false);
        var rcMove = UIAnimations.Move(RedPanel, RedPanel.anchoredPosition, new Vector2(0, RedPanel.anchoredPosition.y), EasingFunction.Ease.EaseOutCirc, 0.6f, false);
        HeadPanel.MoveDown(0.6f);
        StartCoroutine(bcMove);
        StartCoroutine(rcMove);

        yield return new WaitForSeconds(1);

        Setter.Set();
        Intro.gameObject.SetActive(false);

        var bh = BanPickPanel.GetComponent<RectTransform>();
        yield return UIAnimations.Move(bh, bh.anchoredPosition, new Vector2(0, 0), EasingFunction.Ease.EaseOutCirc, 0.6f, false);

        yield return new WaitForSeconds(0.5f);
        Tutorial.Banpick(() =>
        {
            Phase = MatchPhase.BanPick;
            // The panel accepts input only when the player is on the blue side.
            BanPickPanel.GetComponent<CanvasGroup>().interactable = BlueTeam.ID == 0;
            BanPickPanel.GetComponent<BanPickView>().ChangeState();
        });
    }

    public void OpenStrategy()
    {
        // Opens the strategy panel for whichever fixed team has ID 0.
        this.StrategyPanel.Init(this.Team1.ID == 0 ? Team1 : Team2);
    }

    /// <summary>
    /// Input is ignored while a focus context is open, and phases other than Ready and Select do
    /// nothing. In the first set, Select hands off to the intro; in later sets it hands off to the
    /// locker room.
    /// </summary>
    public void Process()
    {
        if (FocusStack.Context)
            return;

        switch (Phase)
        {
            case MatchPhase.Ready:
                StartMatch();
                break;
            case MatchPhase.Select:
                Phase = MatchPhase.WaitBanPick;
                SelectPanel.gameObject.SetActive(false);
                if (Set == 1)
                    Intro.AfterSelect();
                else
                    LockerRoom.AfterSelect(Match.PlayerCount);

                break;
        }
    }

    public virtual void EndMatch()
    {
        Phase = MatchPhase.EndMatch;

        // A tied score goes to red, because only a strictly higher blue score counts as a blue
        // win.
        if (BlueScore > RedScore)
        {
            if (BlueTeam == Team1)
                Team1Match++;
            else
                Team2Match++;
        }
        else
        {
            if (RedTeam == Team1)
                Team1Match++;
            else
                Team2Match++;
        }

        Store.Global.Get<TodayData>(0).IsPlayTutorial = true;

        var cp = Store.Global.Get<ChampionPatch>(0);
        cp.ApplyMatchResult(Game, false);

        var withBlueTeamID = (BlueTeam.ID == 0 ? RedTeam.ID : BlueTeam.ID);
        Store.Global.AdjustNetwork(withBlueTeamID, Game, BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue);

        if (BlueTeam == Team1)
        {
            Team1Kill += BlueScore;
            Team2Kill += RedScore;
        }
        else
        {
            Team1Kill += RedScore;
            Team2Kill += BlueScore;
        }

        // The null check sits in the loop condition, so with no Match the loop ends at once.
        for (var i = 0; Match != null && i < Match.PlayerCount; i++)
        {
            var blueStat = BlueAthletes[i].Stat.Stat;
            var redStat = RedAthletes[i].Stat.Stat;
            Match.Competition?.ApplyPlayerResult(Game, blueStat, BlueAthletes[i].GetInfo());
            Match.Competition?.ApplyPlayerResult(Game, redStat, RedAthletes[i].GetInfo());
        }

        if (EnemyUltOn == 0 && Match.PlayerCount == 4)
        {
            SteamworksHandler.AddStatInt("Unfair", 1);
            SteamworksHandler.SetAchievement("30_UNFAIR");
        }

        // A tie makes this false, because neither strict comparison holds.
        var isPlayerWin = (BlueScore > RedScore && BlueTeam.ID == 0) ||
                     (RedScore > BlueScore && RedTeam.ID == 0);

        KillLogList.Clear();
        this.SurrenderUI.SetActive(false);
        HeadPanel.RebuildMatch(WinMatch, (BlueTeam == Team1 ? Team1Match : Team2Match), (RedTeam == Team1 ? Team1Match : Team2Match));
        ResultPanel.Init(isPlayerWin, BlueTeam, RedTeam, BlueTeam == Team1 ? Team1Match : Team2Match,
            RedTeam == Team2 ? Team2Match : Team1Match);
    }

    /// <summary>
    /// Awards the set to the opponent of the player's fixed team, whatever the score, and always
    /// shows a loss. Unlike EndMatch, it skips ChampionPatch and the Unfair check, and it also
    /// hides the overtime and sudden-death UI.
    /// </summary>
    public void Surrender()
    {
        View.Stop();
        Phase = MatchPhase.EndMatch;
        if (Team1.ID == 0)
            Team2Match++;
        else
            Team1Match++;

        Store.Global.Get<TodayData>(0).IsPlayTutorial = true;

        var withBlueTeamID = (BlueTeam.ID == 0 ? RedTeam.ID : BlueTeam.ID);
        Store.Global.AdjustNetwork(withBlueTeamID, Game, BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue);

        if (BlueTeam == Team1)
        {
            Team1Kill += BlueScore;
            Team2Kill += RedScore;
        }
        else
        {
            Team1Kill += RedScore;
            Team2Kill += BlueScore;
        }

        for (var i = 0; Match != null && i < Match.PlayerCount; i++)
        {
            var blueStat = BlueAthletes[i].Stat.Stat;
            var redStat = RedAthletes[i].Stat.Stat;
            Match.Competition?.ApplyPlayerResult(Game, blueStat, BlueAthletes[i].GetInfo());
            Match.Competition?.ApplyPlayerResult(Game, redStat, RedAthletes[i].GetInfo());
        }

        KillLogList.Clear();
        this.SurrenderUI.SetActive(false);
        this.ExtendNumber.gameObject.SetActive(false);
        this.ExtendEffect.SetActive(false);
        this.SuddenDeath.SetActive(false);

        HeadPanel.RebuildMatch(WinMatch, (BlueTeam == Team1 ? Team1Match : Team2Match), (RedTeam == Team1 ? Team1Match : Team2Match));
        ResultPanel.Init(false, BlueTeam, RedTeam, BlueTeam == Team1 ? Team1Match : Team2Match,
            RedTeam == Team2 ? Team2Match : Team1Match);

    }

    /// <summary>
    /// Both delegate to GameRunner.RunBanpick on the shared engine, with false for a ban and true
    /// for a pick.
    /// </summary>
    public Task<string> AutoBan(TeamType team) => GameRunner.RunBanpick(Banpick, team, false);

    public Task<string> AutoPick(TeamType team) => GameRunner.RunBanpick(Banpick, team, true);

    /// <summary>
    /// Turns the player's result into a side colour. For example, if the player is blue and loses,
    /// this returns Blue.Enemy().
    /// </summary>
    private TeamType GetWinTeam(bool isPlayerWin)
    {
        var playerTeam = BlueTeam.ID == 0 ? TeamType.Blue : TeamType.Red;
        return isPlayerWin ? playerTeam : playerTeam.Enemy();
    }

    /// <summary>
    /// Collects both sides' stats, gives fans to the player's athletes and saves the set through
    /// Game.SaveStat. If either team has reached WinMatch, the series is closed; otherwise it moves
    /// on to the next set.
    /// </summary>
    public void CloseMatch(bool isPlayerWin)
    {
        var athletesStat = new List<AthleteMatchStat>();
        for (var i = 0; i < Match.PlayerCount; i++)
        {
            var blueStat = BlueAthletes[i].Stat.Stat;
            var redStat = RedAthletes[i].Stat.Stat;
            athletesStat.Add(new AthleteMatchStat
            {
                Stat = blueStat,
                AthleteID = BlueAthletes[i].GetInfo().ID,
            });
            athletesStat.Add(new AthleteMatchStat
            {
                Stat = redStat,
                AthleteID = RedAthletes[i].GetInfo().ID
            });
            // Fans are added only for the player's athletes, on whichever side they play.
            if (BlueAthletes[i].GetInfo().Team.ID == 0)
                BlueAthletes[i].GetInfo().AddFans(isPlayerWin);
            if (RedAthletes[i].GetInfo().Team.ID == 0)
                RedAthletes[i].GetInfo().AddFans(isPlayerWin);
        }

        var result = Game.SaveStat(Match, GetWinTeam(isPlayerWin), BlueScore, RedScore, athletesStat);

        // With WinMatch 2, a 2-0 lead ends the series after set 2, while 1-1 continues to set 3.
        if (Team1Match == WinMatch || Team2Match == WinMatch)
        {
            Match?.ApplyMatchResult(Team1Match, Team2Match, Team1Kill, Team2Kill);

            if (Match?.Competition != null)
            {
                // Competition matches show the final board. Other matches advance the day and load
                // FinalResult.InGameScene directly.
                FinalResult.Init();
            }
            else
            {
                var today = Store.Global.Get<TodayData>(0);
                today.ToNext();
                SceneManager.LoadScene(FinalResult.InGameScene);
            }
        }
        else
        {
            var today = Store.Global.Get<TodayData>(0);
            // Between sets the clock moves 32 to 60 minutes, since Range's int upper bound is
            // exclusive. Set++ then swaps sides through BlueTeam and RedTeam.
            today.AddMinute(UnityEngine.Random.Range(32, 61));
            Phase = MatchPhase.LockerRoom;
            LockerRoom.Init(Match, result, Set, isPlayerWin);
            Set++;
        }
    }

    /// <summary>
    /// Records the ban in the engine, the view and the per-side ban list in Game, so the engine's
    /// later searches exclude it.
    /// </summary>
    public void BanChampion(TeamType team, string name)
    {
        Banpick.Ban(Config.Game.GetEntity<ChampionInfo>(name));
        BanPickPanel.GetComponent<BanPickView>().ApplyBan(Config.GetEntityViewInfo(name));
        if (team == TeamType.Blue)
            Game.BlueBan.Add(name);
        else
            Game.RedBan.Add(name);
    }

    /// <summary>
    /// Returns false before the first set starts. After that, it is true for any athlete who wasn't
    /// in the first set's lineup.
    /// </summary>
    public bool IsChange(Athlete athlete)
    {
        if (FirstPlayer == null)
            return false;
        return !FirstPlayer.Contains(athlete);
    }

    /// <summary>
    /// True when the set about to be played is the deciding one: WinMatch 3 at 2-2 sums to 4, and
    /// WinMatch 1 makes the first set last.
    /// </summary>
    public bool IsLastSet => Team1Match + Team2Match == WinMatch * 2 - 2;

    public void SelectChampion(TeamType team, int idx, string name)
    {
        var athlete = team == TeamType.Blue ? BlueAthletes[idx] : RedAthletes[idx];
        // AddChampion is told whether this is the last set and whether the athlete is a
        // substitute. Its returned value initialises the slot's display.
        var value = Game.AddChampion(name, team, athlete.GetInfo(), IsLastSet, IsChange(athlete.GetInfo()));
        Banpick.Pick(Config.Game.GetEntity<ChampionInfo>(name), team, athlete.GetInfo());
        athlete.InitInfo(View, value, name, true);
    }

    /// <summary>
    /// Runs after ban/pick ends. It hands Game to the view, opens the swap UI for the player's
    /// side, and reorders the AI side to match the engine's best assignment.
    /// </summary>
    public void InitMatch()
    {
        BanPickPanel.SetActive(false);
        View.Init(Game);

        SwapHandler.Init(BlueTeam.ID == 0 ? TeamType.Blue : TeamType.Red);
        Swap.SetActive(true);

        if (BlueTeam.ID == 0)
            BluePanel.GetComponent<CanvasGroup>().interactable = true;
        else
            RedPanel.GetComponent<CanvasGroup>().interactable = true;

        // GetBest pairs each AI athlete with a champion. Any AI slot holding a different champion
        // is swapped with the slot that holds the recommended one.
        var best = Banpick.GetBest(BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue);

        var m = BlueTeam.ID == 0 ? RedAthletes : BlueAthletes;

        for (var i = 0; i < Match.PlayerCount; i++)
        {
            var pick = best.Find(bi => bi.Athlete == m[i].GetInfo());
            if (pick.Champ.Name == m[i].Champion) continue;

            for (var k = 0; k < Match.PlayerCount; k++)
            {
                if (pick.Champ.Name != m[k].Champion) continue;
                m[i].Swap(m[k]);
                break;
            }
        }

        // PAD에서 스왑 화면을 바로 보여주도록 처리
        if (InputHandler.IsPad)
        {
            if (BlueTeam.ID == 0)
                InputHandler.Focused = BlueAthletes[0].gameObject;
            else
                InputHandler.Focused = RedAthletes[0].gameObject;
        }

        foreach (var athlete in BlueAthletes)
            athlete.SwapCard.View();
        foreach (var athlete in RedAthletes)
            athlete.SwapCard.View();

        // Everything stays locked during the swap tutorial. Its callback re-enables the player's
        // side and sets Ready, which lets Y start the match.
        Swap.GetComponent<CanvasGroup>().interactable = false;
        BluePanel.GetComponent<CanvasGroup>().interactable = false;
        RedPanel.GetComponent<CanvasGroup>().interactable = false;

        Tutorial.Swap(BlueTeam.ID == 0, () =>
        {
            Swap.GetComponent<CanvasGroup>().interactable = true;
            if (BlueTeam.ID == 0)
                BluePanel.GetComponent<CanvasGroup>().interactable = true;
            else
                RedPanel.GetComponent<CanvasGroup>().interactable = true;
            Phase = MatchPhase.Ready;
        });
    }

    protected void OnKill(KillEvent e)
    {
        if (e.Team == TeamType.Blue)
            BlueKill();
        else
            RedKill();
    }

    private void StartMatch()
    {
        // Reads each team's current Strategy, so edits made through the strategy panel during
        // Ready take effect here.
        Game.SetStrategy(BlueTeam.Strategy, RedTeam.Strategy);
        SwapHandler.Cancel();
        Swap.SetActive(false);
        Blocked.SetActive(false);
        HeadPanel.StartMatch();

        if (Match != null)
        {
            BluePanel.GetComponent<CanvasGroup>().interactable = false;
            RedPanel.GetComponent<CanvasGroup>().interactable = false;

            // FirstPlayer is captured only when no set has been played yet, so it keeps the first
            // set's lineup.
            if (Team1Match + Team2Match == 0)
            {
                FirstPlayer = new HashSet<Athlete>();
                for (var i = 0; i < Match.PlayerCount; i++)
                {
                    FirstPlayer.Add(BlueAthletes[i].GetInfo());
                    FirstPlayer.Add(RedAthletes[i].GetInfo());
                }
            }

            for (var i = 0; i < Match.PlayerCount; i++)
            {
                BlueAthletes[i].InitMatch();
                RedAthletes[i].InitMatch();
            }
        }

        AudioHandler.PlayBGM(Battle);
        KillLogList.Init(View);
        View.Subscribe<KillEvent>(OnKill);

        View.Run();
        // The view runs but stays paused until the game tutorial closes. Phase stays Tutorial
        // until then, so Process ignores Y.
        Phase = MatchPhase.Tutorial;
        Tutorial.Game(() => 
        {
            View.IsPlay = true;
            Store.Global.Get<TodayData>(0).IsPlayTutorial = true;
            Phase = MatchPhase.InMatch;
        });

        InputHandler.Focused = null;
    }

    public void BlueKill()
    {
        BlueScore++;
        HeadPanel.RebuildScore(BlueScore, RedScore);
    }

    public void RedKill()
    {
        RedScore++;
        HeadPanel.RebuildScore(BlueScore, RedScore);
    }

    /// <summary>
    /// Once 10 seconds of frames have passed, the surrender UI appears. After GameLength, a
    /// 10-second overtime bar shrinks and then gives way to sudden death, and each effect fires
    /// only on its first entry. For example, at 60 fps with GameLength 6000, frame 6300 gives
    /// remain 300 and percent 1 - 300/600 = 0.5, so the bar eases to half the background width.
    /// </summary>
    public virtual void HandleFrame(int frame)
    {
        if (frame == Config.Game.Setting.FramePerSecond * 10 && this.SurrenderUI)
            this.SurrenderUI.SetActive(true);

        HandleNumber(frame);

        if (frame <= Config.Game.Setting.GameLength)
            return;

        HeadPanel.RoundInfo.gameObject.SetActive(false);
        if (!Extend.gameObject.activeSelf && !SuddenDeath.gameObject.activeSelf)
            ExtendEffect.SetActive(true);
        Extend.SetActive(true);

        var remain = frame - Config.Game.Setting.GameLength;
        var percent = 1 - remain / (Config.Game.Setting.FramePerSecond * 10f);

        var from = ExtendBar.rect.width;
        var to = percent * ExtendBG.rect.width;

        // The bar eases over one frame's duration, so each frame's animation finishes before the
        // next call.
        var update = 1f / Config.Game.Setting.FramePerSecond;

        if (percent <= 0)
        {
            Extend.SetActive(false);
            ExtendNumber.gameObject.SetActive(false);
            if (!SuddenDeath.gameObject.activeSelf)
                SuddenDeathEffect.SetActive(true);
            SuddenDeath.SetActive(true);
        }
        else
        {
            StartCoroutine(
                UIAnimations.Ease(
                    from, to, EasingFunction.Ease.Linear, update,
                    v => { ExtendBar.sizeDelta = new Vector2(v, ExtendBar.sizeDelta.y); }
                )
            );
        }
    }

    /// <summary>
    /// Runs only on whole-second frames, and integer division gives the number shown. For example,
    /// at 60 fps with GameLength 6000: frame 5340 gives 10 and is skipped, frame 5400 shows 9,
    /// frame 5940 shows 0, and frame 6000 gives -1 and hides the number. Each digit pops in from
    /// scale 3 to 1 over 0.5 s.
    /// </summary>
    private void HandleNumber(int frame)
    {
        if (frame % Config.Game.Setting.FramePerSecond != 0) return;
        var numRemain = Config.Game.Setting.GameLength - frame;
        var numberRemain = numRemain / Config.Game.Setting.FramePerSecond - 1;

        if (numberRemain >= 10) return;
        if (numberRemain < 0)
        {
            ExtendNumber.gameObject.SetActive(false);
            return;
        }

        ExtendNumber.gameObject.SetActive(true);
        ExtendNumber.GetComponent<Text>().text = $"{numberRemain}";
        StartCoroutine(
            UIAnimations.Ease(
                3, 1, EasingFunction.Ease.EaseOutExpo, 0.5f,
                scale => { ExtendNumber.localScale = new Vector3(scale, scale, scale); }
            )
        );
    }

    /// <summary>
    /// WinMatch is the number of set wins needed, taken from Match.NeedWin. Set is the 1-based
    /// current set, raised by CloseMatch, and its parity decides sides.
    /// </summary>
    private int WinMatch = 1;
    private int Set = 1;
}
