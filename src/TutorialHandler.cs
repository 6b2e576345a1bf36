/*
 * Shows a one-step tutorial overlay before each stage of a match, then resumes that stage. Each
 * public entry point passes its own unmask and panel to RunTutorial. RunTutorial calls the
 * callback at once when TodayData.IsPlayTutorial is set. Otherwise it stores the callback, waits
 * half a second and shows the overlay. Pressing A hides every overlay object, waits another half
 * second and runs the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TutorialHandler : MonoBehaviour
{
    public InputHandler Input;
    public GameObject Tutorial;
    public GameObject InfoUnmask;
    public GameObject InfoPanel;
    public GameObject SelectUnmask;
    public GameObject SelectPanel;
    public GameObject BanpickUnmask;
    public GameObject BanpickPanel;
    public GameObject BanUnmask;
    public GameObject BanPanel;
    public GameObject PickUnmask;
    public GameObject PickPanel;
    public GameObject BlueSwapUnmask;
    public GameObject RedSwapUnmask;
    public GameObject SwapPanel;
    public GameObject GameUnmask;
    public GameObject GamePanel;

    bool IsDone => Store.Global.Get<TodayData>().IsPlayTutorial;
    bool EndTutorial;
    public delegate void Callback();
    Callback After;

    public void Start()
    {
        // The condition given with A reads EndTutorial, which is true only from the moment the
        // overlay appears until ProcessRoutine starts.
        Input.BindButton(ButtonType.A, h => EndTutorial, ProcessTutorial);
    }

    void RunTutorial(Callback callback, GameObject unmask, GameObject panel)
    {
        if (IsDone)
        {
            callback();
            return;
        }
        // Only one callback is kept; a second request before A is pressed replaces the first.
        After = callback;
        StartCoroutine(TutorialRoutine(unmask, panel));
    }
    
    public void AfterIntro(Callback callback)
    {
        RunTutorial(callback, InfoUnmask, InfoPanel);
    }

    public void Select(Callback callback)
    {
        RunTutorial(callback, SelectUnmask, SelectPanel);
    }
    
    public void Banpick(Callback callback)
    {
        RunTutorial(callback, BanpickUnmask, BanpickPanel);
    }

    public void Ban(Callback callback)
    {
        RunTutorial(callback, BanUnmask, BanPanel);
    }

    public void Pick(Callback callback)
    {
        RunTutorial(callback, PickUnmask, PickPanel);
    }

    public void Swap(bool isBlue, Callback callback)
    {
        // Both sides share one panel and differ only in the unmasked area.
        RunTutorial(callback, isBlue ? BlueSwapUnmask : RedSwapUnmask, SwapPanel);
    }

    public void Game(Callback callback)
    {
        RunTutorial(callback, GameUnmask, GamePanel);
    }

    IEnumerator<WaitForSeconds> TutorialRoutine(GameObject unmask, GameObject panel)
    {
        EndTutorial = false;
        yield return new WaitForSeconds(0.5f);
        Tutorial.SetActive(true);
        unmask.SetActive(true);
        panel.SetActive(true);
        EndTutorial = true;
    }

    public void ProcessTutorial()
    {
        StartCoroutine(ProcessRoutine());
    }

    void OffAll()
    {
        Tutorial.SetActive(false);
        InfoUnmask.SetActive(false);
        InfoPanel.SetActive(false);
        SelectUnmask.SetActive(false);
        SelectPanel.SetActive(false);
        BanpickUnmask.SetActive(false);
        BanpickPanel.SetActive(false);
        BanUnmask.SetActive(false);
        BanPanel.SetActive(false);
        PickUnmask.SetActive(false);
        PickPanel.SetActive(false);
        BlueSwapUnmask.SetActive(false);
        RedSwapUnmask.SetActive(false);
        SwapPanel.SetActive(false);
        GameUnmask.SetActive(false);
        GamePanel.SetActive(false);
    }

    IEnumerator<WaitForSeconds> ProcessRoutine()
    {
        // Cleared before the wait so the condition on A is false while this routine runs.
        EndTutorial = false;
        OffAll();
        yield return new WaitForSeconds(0.5f);
        After();
    }
}
