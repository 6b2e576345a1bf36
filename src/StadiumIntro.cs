/*
 * Runs the pre-match stadium presentation in two stages. Run fills the team logos, names,
 * standings, competition and best-of labels. It then starts a fade-in that spawns chat slots,
 * while a watcher waits for that routine to finish or for any key. The watcher then stops the
 * routine, clears the fade and passes through the tutorial to selection. AfterSelect deals cards
 * and spawns both teams' first-team athletes in parallel, and its watcher starts ban-pick.
 * EndRoutine is the flag each routine shares with its watcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Ver2.Ingame.Stadium;

public class StadiumIntro : MonoBehaviour
{
    public TeamLogoConfig LogoConfig;
    public CameraSetter Setter;
    public MatchHandler Handler;
    public Image Fade;
    public GameObject ChatPrefab;
    public Image BlueSmallLogo;
    public Text BlueSmallName;
    public Image RedSmallLogo;
    public Text RedSmallName;
    public Image BlueBigLogo;
    public Text BlueBigName;
    public I18nLabel BlueState;
    public Image RedBigLogo;
    public Text RedBigName;
    public I18nLabel RedState;
    public I18nLabel Competition;
    public Text Match;
    public Text BO;
    public GameObject AthletePrefab;
    public Transform Stadium;
    public Transform BlueStart;
    public List<Transform> BlueMove;
    public Transform RedStart;
    public List<Transform> RedMove;
    public List<StadiumCard> BlueCards;
    public List<StadiumCard> RedCards;
    public TutorialHandler Tutorial;

    [NonSerialized]
    MatchSchedule Schedule;
    /// <summary>
    /// Set by the routine when it finishes or by the watcher on any key. AfterSelect clears it for
    /// the second stage.
    /// </summary>
    bool EndRoutine = false;
    /// <summary>
    /// Holds the running stage routine so the watcher can stop it on a skip.
    /// </summary>
    IEnumerator Routine;
    /// <summary>
    /// Counts RunMove coroutines still running; AfterSelectRoutine waits until it returns to zero.
    /// </summary>
    int MoveCount = 0;

    public void Run(MatchSchedule schedule)
    {
        Setter.Set();
        Schedule = schedule;
        InitTeam(schedule.BlueTeam, BlueSmallLogo, BlueSmallName);
        InitTeam(schedule.RedTeam, RedSmallLogo, RedSmallName);
        // Only the big panels pass a state label, so the standings appear only there.
        InitTeam(schedule.BlueTeam, BlueBigLogo, BlueBigName, BlueState);
        InitTeam(schedule.RedTeam, RedBigLogo, RedBigName, RedState);
        if (schedule.Competition != null)
        {
            Competition.text = schedule.Competition.Info.Name;
        }
        else
        {
            Competition.text = "";
        }
        Match.text = schedule.MatchInfo;
        // Needing NeedWin wins gives a best-of 2*NeedWin-1 series, e.g. NeedWin 3 shows BO5.
        BO.text = string.Format("BO{0}", schedule.NeedWin * 2 - 1);

        Routine = IntroRoutine();
        StartCoroutine(Routine);
        StartCoroutine(AfterIntro());
    }

    void InitTeam(TeamInfo team, Image logo, Text name, I18nLabel state = null)
    {
        logo.sprite = LogoConfig.Symbol[team.Symbol];
        name.text = team.Name;
        if (state != null)
        {
            // Tournament teams show no standings line; the state label is hidden instead.
            if (team.Participating is Tournament)
            {
                state.gameObject.SetActive(false);
                return;
            }
            var rec = team.Participating.GetMatchResult(team);
            // The set_diff format shows a sign in every case: +2, -1, and +0 for zero.
            state.SetBuildParam(new Dictionary<string, string>
            {
                { "rank", string.Format("{0}", team.Participating.GetRank(team)) },
                { "win", string.Format("{0}", rec.Win) },
                { "lose", string.Format("{0}", rec.Lose) },
                { "set_diff", string.Format("{0:+#;-#;+0}", rec.WinSet - rec.LoseSet) },
            });
        }
    }

    /// <summary>
    /// Polls once per frame, and any held key skips the intro.
    /// </summary>
    IEnumerator AfterIntro()
    {
        while (!EndRoutine)
        {
            if (Input.anyKey) EndRoutine = true;
            yield return null;
        }
        // Stopping the routine on a skip halts the fade and chat spawning; chats already spawned
        // stay.
        StopCoroutine(Routine);
        // Alpha is forced to 0, so a skipped fade leaves no partly visible overlay.
        Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, 0);

        Tutorial.AfterIntro(() =>
        {
            Handler.InitSelect();
        });
    }

    IEnumerator IntroRoutine()
    {
        // An unskipped run lasts 0.5 s, then a 0.8 s fade, 0.5 s, 15 to 24 chats 0.3 s apart, and
        // 2.5 s more.
        yield return new WaitForSeconds(0.5f);
        yield return UIAnimations.Ease(1.0f, 0.0f, EasingFunction.Ease.Linear, 0.8f, (alpha) => {
            Fade.color = new Color(Fade.color.r, Fade.color.g, Fade.color.b, alpha);
        });

        yield return new WaitForSeconds(0.5f);
        // Integer Random.Range excludes its upper bound, so this yields 15 to 24 chats.
        var chats = UnityEngine.Random.Range(15, 25);
        for (int i = 0; i < chats; i++)
        {
            var slot = Instantiate(ChatPrefab);
            slot.transform.SetParent(transform, false);
            slot.GetComponent<StadiumChat>().Init(
                new List<TeamInfo> { Schedule.BlueTeam, Schedule.RedTeam },
                "stadium.chat");
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(2.5f);
        EndRoutine = true;
    }

    public void AfterSelect()
    {
        // Cleared because the intro stage left it true; otherwise AfterDone would end at once.
        EndRoutine = false;
        Routine = AfterSelectRoutine();
        StartCoroutine(Routine);
        StartCoroutine(AfterDone());
    }

    IEnumerator AfterDone()
    {
        while (!EndRoutine)
        {
            if (Input.anyKey) EndRoutine = true;
            yield return null;
        }
        Handler.InitBanpick();
    }

    IEnumerator AfterSelectRoutine()
    {
        // Only first-team athletes walk out. Each list is indexed up to PlayerCount in RunMove.
        var BlueAthletes = Schedule.BlueTeam.Athletes
            .Where(a => a.Belong == AthleteBelong.FirstTeam)
            .ToList();
        var RedAthletes = Schedule.RedTeam.Athletes
            .Where(a => a.Belong == AthleteBelong.FirstTeam)
            .ToList();
        // StartCoroutine runs each RunMove up to its first yield right away, so MoveCount is
        // already 2 before the wait loop below checks it.
        StartCoroutine(RunMove(BlueStart, BlueAthletes, BlueMove, BlueCards));
        StartCoroutine(RunMove(RedStart, RedAthletes, RedMove, RedCards));

        while (MoveCount > 0) yield return null;

        yield return new WaitForSeconds(2.0f);
        EndRoutine = true;
    }

    IEnumerator RunMove(Transform start, List<Athlete> athlete, List<Transform> goal, List<StadiumCard> card)
    {
        MoveCount++;
        // Cards, athletes and goals are all indexed by player, so each list needs at least
        // PlayerCount entries.
        for (int i = 0; i < Schedule.PlayerCount; i++)
        {
            card[i].Run(athlete[i], true);
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < Schedule.PlayerCount; i++)
        {
            var slot = Instantiate(AthletePrefab);
            slot.transform.SetParent(Stadium, false);
            // Each athlete spawns at the team's start point and is handed its own goal position.
            slot.transform.localPosition = start.localPosition;
            slot.GetComponent<StadiumAthlete>().Init(athlete[i], goal[i].localPosition);
            yield return new WaitForSeconds(0.3f);
        }
        MoveCount--;
    }
}
