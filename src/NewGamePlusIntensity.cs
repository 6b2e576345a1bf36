/*
 * Patch-intensity option row that casts the button index to PatchIntensity, storing it on select
 * and describing it on hover. Buttons must follow the enum order.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusIntensity : NewGamePlusOptions
{
    protected override string OnHover(int idx) {
        switch ((PatchIntensity)idx) {
            case PatchIntensity.Weak:
                return I18n.Info.Table.Get("game_plus.intensity.weak.contents");
            case PatchIntensity.Normal:
                return I18n.Info.Table.Get("game_plus.intensity.normal.contents");
            case PatchIntensity.Strong:
                return I18n.Info.Table.Get("game_plus.intensity.strong.contents");
        }
        // Unmatched indexes show an empty description.
        return "";
    }

    protected override void OnSelect(int idx) {
        Panel.Data.Intensity = (PatchIntensity)idx;
    }
}
