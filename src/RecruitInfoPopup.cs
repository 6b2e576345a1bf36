/*
 * Popup that pages through the recruit types in Config using the LB and RB buttons, wrapping at
 * both ends. Each page shows name and description keys, a page counter, the upgraded term as a
 * week parameter, and the upgraded cost.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecruitInfoPopup : Ver2.PopupWindow
{
    public Config Config;
    public InputHandler Input;
    public I18nLabel Title;
    public UnityEngine.UI.Text Page;
    public I18nLabel Desc;
    public I18nLabel Term;
    public UnityEngine.UI.Text Cost;

    /// <summary>
    /// Tab keeps its value between openings, so reopening shows the last page viewed.
    /// </summary>
    int Tab = 0;

    void Start()
    {
        Input.BindButton(ButtonType.LB, 0, OnLB);
        Input.BindButton(ButtonType.RB, 0, OnRB);
    }

    protected override void OpenInternal()
    {
        Init();
    }

    public void OnLB()
    {
        // With 3 recruits, LB from tab 0 gives (0+3-1)%3 = 2, the last page.
        Tab = (Tab + Config.Recruits.Count - 1) % Config.Recruits.Count;
        Init();
    }

    public void OnRB()
    {
        Tab = (Tab + 1) % Config.Recruits.Count;
        Init();
    }

    void Init()
    {
        var recruit = Config.Recruits[Tab];
        Title.text = "recruit.type." + recruit.Name + ".name";
        // Tab is zero-based, so the first page reads (1/N).
        Page.text = $"({Tab + 1}/{Config.Recruits.Count})";
        Desc.text = "recruit.type." + recruit.Name + ".desc";
        Term.SetBuildParam(new Dictionary<string, string>{
            { "week", recruit.UpgradedTerm.ToString() },
        });
        Cost.text = recruit.UpgradedCost.ToString();
    }
}
