/*
 * Sequences the locker-room scene between sets. Init plays the view's entrance routine and then
 * opens the coach chat. The chat calls AfterChat, which waits half a second and starts selection
 * on Handler. AfterSelect plays the view's follow-up routine and then starts ban/pick. In each
 * stage a main coroutine runs alongside a watcher that ends the stage when the routine finishes or
 * any key is pressed, and the two share the Routine and EndRoutine fields.
 */
using UnityEngine;
using Syvovan.UI;
using Ver2.Ingame.Stadium;

public class LockerRoom : MonoBehaviour
{
    public CameraSetter Setter;

    public MatchResultPanel ResultPanel;
    public MatchSelectPanel SelectPanel;
    public MatchHandler Handler;
    public LockerRoomView View;
    public LockerRoomChat Chat;

    /// <summary>
    /// Holds the exact coroutine instance that was started, so the watcher can stop that one.
    /// </summary>
    System.Collections.IEnumerator Routine;
    /// <summary>
    /// Set either when the main routine ends or on a key press. It is reset to false at the start
    /// of each stage, otherwise the new watcher would exit at once.
    /// </summary>
    bool EndRoutine = false;

    public void Init(MatchSchedule schedule, GameStat stat, int set, bool isWin)
    {
        Setter.Set();
        if (ResultPanel.gameObject.activeSelf)
        {
            ResultPanel.FadeOut();
        }
        EndRoutine = false;
        Routine = LockerRoomRoutine(schedule, stat, set, isWin);
        StartCoroutine(Routine);
        StartCoroutine(SelectCheck(set, stat, isWin));
    }

    System.Collections.IEnumerator LockerRoomRoutine(MatchSchedule schedule, GameStat stat, int set, bool isWin)
    {
        // Passes whether the blue team's ID is 0.
        View.Init(schedule.BlueTeam.ID == 0);
        yield return View.RunRoutine(schedule);
        EndRoutine = true;
    }

    System.Collections.IEnumerator SelectCheck(int set, GameStat stat, bool isWin)
    {
        while (EndRoutine == false)
        {
            // Yields before testing, so keys are checked once per frame, starting the frame after
            // the stage begins.
            yield return null;
            if (Input.anyKey)
            {
                EndRoutine = true;
            }
        }
        // Whether the routine finished or was skipped, SetPos snaps everyone to their final places
        // before the coach talk opens; its choice leads to the selection (AfterChat).
        StopCoroutine(Routine);
        View.SetPos();
        Chat.Init(set, stat, isWin);
    }

    public void AfterChat()
    {
        StartCoroutine(AfterChatRoutine());
    }

    System.Collections.IEnumerator AfterChatRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        Handler.InitSelect();
    }

    public void AfterSelect(int count)
    {
        EndRoutine = false;
        Routine = AfterSelectRoutine(count);
        StartCoroutine(Routine);
        StartCoroutine(AfterSelectCheck());
    }

    System.Collections.IEnumerator AfterSelectRoutine(int count)
    {
        yield return View.AfterSelectRoutine(count);
        EndRoutine = true;
    }

    System.Collections.IEnumerator AfterSelectCheck()
    {
        while (EndRoutine == false)
        {
            yield return null;
            if (Input.anyKey)
            {
                EndRoutine = true;
            }
        }
        // Stops the follow-up routine if a key cut it short, then moves on to ban/pick.
        StopCoroutine(Routine);
        Handler.InitBanpick();
    }
}
