/*
 * List entry for one champion. Init stores the owning ChampInfoUI and the champion and shows the
 * champion's second idle sprite, name and category, and Click passes the stored champion to the
 * owner's detail popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class ChampInfoSlot : MonoBehaviour
    {
        public Config Config;
        public Image Face;
        public I18nLabel Name;
        public I18nLabel Category;

        private ChampInfoUI UI;
        private ChampionInfo Info;

        public void Init(ChampInfoUI ui, ChampionInfo champ)
        {
            UI = ui;
            Info = champ;
            Face.sprite = Config.GetEntityViewInfo(champ.Name).Idle[1];
            Face.SetNativeSize();
            Name.text = champ.NameKey;
            Category.text = champ.Category.ToKey();
        }

        public void Click()
        {
            UI.OpenDetail(Info);
        }
    }
}
