/*
 * One mission entry. Init stores the owning window, the slot position and the rolled type,
 * probability and reward, and shows the localized mission text filled with value followed by the
 * probability, for example "...[45%]". Click sends these values back to the window's Select.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StreamingMissionSlot : MonoBehaviour
{
    public StreamingConfig Config;
    public Text Label;
    public int Type;
    public int Prob;
    public RangeInfo Reward;

    StreamingMissionSelect UI;
    int Idx;
    
    public void Init(StreamingMissionSelect ui, int idx, int type, int prob, int value, RangeInfo reward) {
        UI = ui;
        Idx = idx;

        Type = type;
        Prob = prob;
        Reward = reward;
        // The mission text key is indexed by type, so each type needs a matching localization
        // entry.
        var format = new I18nString($"weekly.streaming.mission[{type}]", I18n.Info.Table, false);
        var str = format.Build(new Dictionary<string, string>() {
            { "value", $"{value}" }
        });
        Label.text = $"{str}[{prob}%]";
    }

    public void Click() {
        UI.Select(Idx, Prob, Reward);
    }
}
