/*
 * Champion-patch option row that casts each button's index to ChampionPatchType. Selecting stores
 * that value in the panel's data, and hovering shows the matching description. The mapping holds
 * only if the buttons are ordered like the enum values.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGamePlusChampion : NewGamePlusOptions
{
    protected override string OnHover(int idx) {
        switch ((ChampionPatchType)idx) {
            case ChampionPatchType.Classic:
                return I18n.Info.Table.Get("game_plus.champion.classic.contents");
            case ChampionPatchType.Random:
                return I18n.Info.Table.Get("game_plus.champion.random.contents");
            case ChampionPatchType.RandomEvenly:
                return I18n.Info.Table.Get("game_plus.champion.random_evenly.contents");
            case ChampionPatchType.Total:
                return I18n.Info.Table.Get("game_plus.champion.total.contents");
        }
        // Indexes that match none of the four cases get an empty description.
        return "";
    }

    protected override void OnSelect(int idx) {
        Panel.Data.Champion = (ChampionPatchType)idx;
    }
}
