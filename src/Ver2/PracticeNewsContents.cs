/*
 * Lets the player pick one practice opponent from the teams offered in the news. Team slots call
 * `Toggle`, which keeps at most one team selected and enables Confirm only while a team is chosen.
 * `ConfirmNews` writes the choice into one match schedule entry, marks the news complete and
 * rebuilds. After that the view shows only the result label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
namespace Ver2 {
public class PracticeNewsContents : NewsContents {
    List<GameObject> Slots = new();
    public Config Config;
    public I18nLabel Desc;
    public GameObject Confirm;
    public I18nLabel Result;
    public Transform View;
    [NonSerialized]
    private TeamInfo Selected;
    public GameObject TeamSlot;
    [NonSerialized]
    private PracticeNews Info;
    public GameObject ListPanel;
    protected override void InitInternal(News news) {
        // InitInternal runs again after confirmation, so the old team slots are destroyed first.
        foreach (var item in Slots) {
            GameObject.Destroy(item);
        }
        Slots.Clear();
        Selected = null;
        Info = news as PracticeNews;
        Desc.text = Info.ContentsKey;
        if (Info.IsComplete) {
            // OffButtons also hides Result, so it must run before Result is shown again on the
            // next line.
            OffButtons();
            Result.gameObject.SetActive(true);
            ListPanel.gameObject.SetActive(false);
            Result.SetBuildParam(new() { { "team", Info.Selected.Name } });
        }
        else {
            Result.gameObject.SetActive(false);
            Confirm.GetComponent<Button>().interactable = false;
            foreach (var item in Info.Teams) {
                var slot = GameObject.Instantiate(TeamSlot);
                slot.GetComponent<PracticeNewsSlot>().Init(this, item);
                slot.transform.SetParent(View, false);
                Slots.Add(slot);
            }
        }
    }

    public TeamInfo GetSelected() {
        return Selected;
    }

    /// <summary>
    /// Clicking the selected team clears the selection; clicking another team replaces it.
    /// </summary>
    public void Toggle(TeamInfo team) {
        if (Selected == team) {
            Selected = null;
        }
        else {
            Selected = team;
        }
        Confirm.GetComponent<Button>().interactable = Selected != null;
    }

    private void OffButtons() {
        Confirm.SetActive(false);
        Result.gameObject.SetActive(false);
    }

    public override void ConfirmNews() {
        // The Menu button does nothing until a team is selected.
        if (Selected == null) {
            return;
        }

        // The chosen team becomes the blue side of the one schedule entry that matches the fixed
        // day and season in the predicate.
        Store.Global.QuerySingle<MatchSchedule>((s) => s.Date.Day == 2 && s.Date.Season == 2021).BlueTeam = Selected;

        Info.Selected = Selected;
        Info.IsComplete = true;
        InitInternal(Info);
        // In the detail view the detail's focus layer is popped before focus is restored.
        if (InDetail) {
            FocusStack.Pop(false);
        }
        TriggerFocus();
    }
}
}
