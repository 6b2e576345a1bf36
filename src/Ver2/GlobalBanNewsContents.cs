/*
 * Fills a news entry for a GlobalBanNews with the banned champion's face sprite and localized
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {

public class GlobalBanNewsContents : NewsContents {
    public Config Config;

    public Image Face;
    public I18nLabel Name;

    protected override void InitInternal(News news) {
        var n = news as GlobalBanNews;
        var view = this.Config.GetEntityViewInfo(n.Ban);
        this.Face.sprite = view.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        // The label text is an i18n key built from the lowercased ban, not the display name
        // itself.
        this.Name.text = $"champion.{n.Ban.ToEnLower()}";
    }
}
}
