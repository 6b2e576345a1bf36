/*
 * Lets the player choose exactly `SponserLimit` sponsors from those offered. Slots call `Toggle`,
 * and each frame `Update` refreshes the shortfall warning. While the news is open, `Update` also
 * switches the detail panel to whichever sponsor slot has input focus. `ConfirmNews` copies the
 * selection into `TodayData` and rebuilds the view in its completed form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;
namespace Ver2 {
public class SponserNewsContents : NewsContents {
    /// <summary>
    /// Public because every SponserNewsSlot reads it each frame to show its selection mark.
    /// </summary>
    public List<TFM.Sponser> Selected = new List<TFM.Sponser>();
    List<GameObject> Slots = new List<GameObject>();
    public Config Config;
    public SponserConfig SponserConfig;
    public I18nLabel Desc;
    public GameObject Confirm;
    public I18nLabel Result;
    public I18nLabel Count;
    public Transform View;
    public GameObject SponserSlot;
    public GameObject ListPanel;
    public GameObject ContentsPanel;
    private SponserNews Info;
    /// <summary>
    /// The slot object last shown in the detail panel, so the panel is refilled only when focus
    /// moves.
    /// </summary>
    private GameObject selected;
    public Image Logo;
    public I18nLabel Name;
    public Text Condition;
    public Text Pre;
    public Text Income;
    public I18nLabel Item;
    public List<Text> Materials;
    public GameObject Warn;
    protected override void InitInternal(News news) {
        foreach (var item in Slots) {
            GameObject.Destroy(item);
        }
        Slots.Clear();
        // The selection is cleared on every rebuild, including the one right after confirming.
        Selected.Clear();
        Info = news as SponserNews;
        Desc.text = Info.ContentsKey;
        if (Info.IsComplete) {
            OffButtons();
            Result.gameObject.SetActive(true);
            Count.gameObject.SetActive(false);
            ListPanel.gameObject.SetActive(false);
            ContentsPanel.gameObject.SetActive(false);
            Warn.gameObject.SetActive(false);
        }
        else {
            Result.gameObject.SetActive(false);
            Confirm.GetComponent<Button>().interactable = false;
            // The counter starts at 0 out of the facility's sponsor limit.
            Count.SetBuildParam(new() { { "now", Selected.Count.ToString() }, { "total", Store.Global.Get<TodayData>(0).Facility.SponserLimit.ToString() } });
            foreach (var item in Info.Sponsers) {
                var slot = GameObject.Instantiate(SponserSlot);
                slot.GetComponent<SponserNewsSlot>().Init(this, item);
                slot.transform.SetParent(View, false);
                Slots.Add(slot);
            }
            Warn.SetActive(!Info.IsComplete && Selected.Count < Store.Global.Get<TodayData>(0).Facility.SponserLimit);
            // The detail panel starts on the first offered sponsor, so Sponsers needs at least one
            // entry here.
            UpdateInfo(Info.Sponsers[0]);
        }
    }

    public void Toggle(TFM.Sponser sponser) {
        var total = Store.Global.Get<TodayData>(0).Facility.SponserLimit;
        if (Selected.Contains(sponser)) {
            Selected.Remove(sponser);
        }
        else {
            // Adding past the limit is ignored.
            if (Selected.Count >= total) {
                return;
            }
            Selected.Add(sponser);
        }
        Count.SetBuildParam(new() { { "now", Selected.Count.ToString() }, { "total", total.ToString() } });
        // Confirm is enabled only at exactly the limit; with a limit of 3 it turns on at the third
        // pick.
        Confirm.GetComponent<Button>().interactable = Selected.Count == total;
    }

    private void OffButtons() {
        Count.gameObject.SetActive(false);
        Confirm.SetActive(false);
        Result.gameObject.SetActive(false);
    }

    public override void ConfirmNews() {
        var todayData = Store.Global.Get<TodayData>(0);
        if (Selected.Count != todayData.Facility.SponserLimit) {
            return;
        }

        // Stored as a new list because InitInternal clears Selected on the next line.
        todayData.Sponsers = new(Selected);
        Info.IsComplete = true;
        InitInternal(Info);
        if (InDetail) {
            FocusStack.Pop(false);
        }
        TriggerFocus();
    }

    private void Update() {
        // The warning is refreshed every frame and shows while the pick count is below the limit.
        Warn.SetActive(!Info.IsComplete && Selected.Count < Store.Global.Get<TodayData>(0).Facility.SponserLimit);
        if (Info.IsComplete || !InputHandler.Focused) {
            return;
        }
        if (InputHandler.Focused == selected) {
            return;
        }
        // Focus on anything other than a sponsor slot, such as the Confirm button, leaves the
        // panel showing the last sponsor.
        if (!InputHandler.Focused.GetComponent<SponserNewsSlot>()) {
            return;
        }
        selected = InputHandler.Focused;
        UpdateInfo(selected.GetComponent<SponserNewsSlot>().GetInfo());
    }

    private void UpdateInfo(TFM.Sponser sponser) {
        Logo.sprite = SponserConfig.GetLogo(sponser.Key);
        Name.text = sponser.Name;
        Condition.text = sponser.BuildCondition();
        // The previous-season line is shown only when last season's stats exist.
        Pre.gameObject.SetActive(Store.Global.Get<TodayData>(0).PreSeasonStat != null);
        if (Store.Global.Get<TodayData>(0).PreSeasonStat != null) {
            Pre.text = sponser.Condition.PreState;
        }
        // The number of material labels drives the loop, so sponsor.Materials needs at least that
        // many entries.
        for (var i = 0; i < Materials.Count; i++) {
            Materials[i].text = $"x{sponser.Materials[i]}";
        }
        Income.text = sponser.Income.ToString();
        Item.gameObject.SetActive(sponser.Item != null);
        if (sponser.Item != null) {
            // The item name key is looked up by the item's type and then by its ID.
            Item.SetBuildParam(new() { { "item", Config.Items[sponser.Item.Type][sponser.Item.ID].Key } });
        }
    }
}
}
