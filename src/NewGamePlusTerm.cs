/*
 * Patch-term option row that casts the button index to PatchTerm, storing it on select and
 * describing it on hover. Button order must follow the enum.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusTerm : NewGamePlusOptions
{
    protected override string OnHover(int idx) {
        switch ((PatchTerm)idx) {
            case PatchTerm.Rarely:
                return I18n.Info.Table.Get("game_plus.term.rarely.contents");
            case PatchTerm.Normal:
                return I18n.Info.Table.Get("game_plus.term.normal.contents");
            case PatchTerm.Often:
                return I18n.Info.Table.Get("game_plus.term.often.contents");
        }
        // Indexes outside the three cases produce an empty description.
        return "";
    }

    protected override void OnSelect(int idx) {
        Panel.Data.Term = (PatchTerm)idx;
    }
}
