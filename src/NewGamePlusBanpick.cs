/*
 * Ban-pick time option where a button's index maps to a time of idx * 10, so index 3 shows, stores
 * and describes 30. Labels get the value at init, selection writes it to the panel's data, and
 * hovering builds the description.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewGamePlusBanpick : NewGamePlusOptions
{
    protected override void OnInit(int idx, GameObject button) {
        var label = button.transform.Find("Text").GetComponent<I18nLabel>();
        label.SetBuildParam(new Dictionary<string, string>() {
            { "time", $"{idx * 10}" }
        });
    }

    protected override void OnSelect(int idx) {
        Panel.Data.BanpickTime = idx * 10;
    }

    protected override string OnHover(int idx) {
        // A time of 0 has its own description text instead of the formatted one.
        if (idx == 0) {
            return I18n.Info.Table.Get("game_plus.time.empty.contents");
        }
        return new I18nString("game_plus.time.contents", I18n.Info.Table, false).Build(new Dictionary<string, string>() {
            { "time", $"{idx * 10}" }
        });
    }
}
