/*
 * Switches a statistics screen between a champion tab and a team tab. LT and RT both toggle
 * between the tabs, but only while this panel's CanvasGroup is on top of FocusStack. The champion
 * tab shows the scroll area and the team tab hides it.
 */
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;
using Ver2;

public class StatPanel : MonoBehaviour
{
    public InputHandler Input;

    public SelectIndicator ChampIndicator;
    public SelectIndicator TeamIndicator;

    public GameObject Scroll;
    public ChampStatPanel ChampPanel;
    public TeamStatListPanel TeamPanel;

    public void Start()
    {
        Input.BindButton(ButtonType.LT, h => FocusStack.Top == GetComponent<CanvasGroup>(), ChangePanel);
        Input.BindButton(ButtonType.RT, h => FocusStack.Top == GetComponent<CanvasGroup>(), ChangePanel);
    }

    void ChangePanel()
    {
        if (ChampPanel.gameObject.activeSelf)
        {
            OpenTeamStat();
        }
        else
        {
            OpenChampStat();
        }
    }

    /// <summary>
    /// Resets the view to the champion tab every time this is called.
    /// </summary>
    public void OnCanvasGroupFocused()
    {
        OpenChampStat();
    }

    public void OpenChampStat()
    {
        ChampIndicator.Focus(true);
        TeamIndicator.Focus(false);

        ChampPanel.gameObject.SetActive(true);
        TeamPanel.gameObject.SetActive(false);
        Scroll.SetActive(true);

        ChampPanel.Open();
    }

    public void OpenTeamStat()
    {
        ChampIndicator.Focus(false);
        TeamIndicator.Focus(true);

        TeamPanel.gameObject.SetActive(true);
        ChampPanel.gameObject.SetActive(false);
        Scroll.SetActive(false);

        // The team panel is re-initialised on every switch, just as the champion panel is reopened
        // on its own switch.
        TeamPanel.Init();
    }
}
