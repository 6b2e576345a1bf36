/*
 * Difficulty option row that casts the button index to GameDifficulty, storing it on select and
 * showing its description on hover. Button order must match the enum order.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusDifficulty : NewGamePlusOptions
{
    protected override string OnHover(int idx) {
        switch ((GameDifficulty)idx) {
            case GameDifficulty.Normal:
                return I18n.Info.Table.Get("game_plus.difficulty.normal.contents");
            case GameDifficulty.Hard:
                return I18n.Info.Table.Get("game_plus.difficulty.hard.contents");
            case GameDifficulty.Unfair:
                return I18n.Info.Table.Get("game_plus.difficulty.unfair.contents");
        }
        // Any index outside the three cases gives an empty description.
        return "";
    }

    protected override void OnSelect(int idx) {
        Panel.Data.Difficulty = (GameDifficulty)idx;
    }
}
