/*
 * Weekly activity hub. It shows remaining activities and gold, and opens streaming, special or
 * mental athlete selection while activities remain. Every frame it refreshes the state label and
 * shows the hovered slot's description key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeeklyPanel : Ver2.PopupWindow
{
    public I18nLabel Desc;
    public I18nLabel State;
    public List<ActivitySlot> Slots;

    public StreamingAthleteSelect Streaming;
    public SpecialAthleteSelect Special;
    public MentalAthleteSelect Mental;
    public Text Gold;

    override protected void OpenInternal() {
        Desc.text = "";
        UpdateState();
    }

    public void OpenStreaming() { OpenNext(Streaming); }
    public void OpenSpecial() { OpenNext(Special); }
    public void OpenMental() { OpenNext(Mental); }

    /// <summary>
    /// When RemainActivity is 0, a modal warning appears and nothing opens. Otherwise the current
    /// focus entry is popped before the next popup opens.
    /// </summary>
    void OpenNext(Ver2.PopupWindow next) {
        if (Store.Global.Get<TodayData>(0).RemainActivity == 0) {
            Syvovan.UI.Modal.Init("weekly.warn_count", null, "common.close", null);
            return;
        }

        Syvovan.UI.FocusStack.Pop(true);
        next.Open();
        return;
    }

    void UpdateState() {
        var data = Store.Global.Get<TodayData>(0);
        State.SetBuildParam(new Dictionary<string, string>() {
            { "remain", $"{data.RemainActivity}" },
            { "count", $"{data.Facility.MaxActivity}" }
        });
        Gold.text = $"{data.Gold}";
    }

    /// <summary>
    /// Declared with new, so it hides any base Update instead of overriding it.
    /// </summary>
    new public void Update() {
        UpdateState();

        foreach (var slot in Slots) {
            if (slot.GetComponent<UIHover>().IsHover) {
                // If more than one slot reports hover, the last one in the list wins.
                Desc.text = slot.DescKey;
            }
        }
    }
}
