/*
 * One selectable champion cell on the scrim pick screen. Init shows the champion's face, name and
 * category. Focusing reports a hover to ScrimUI, and selecting asks ScrimUI to pick the champion
 * unless the cell is already picked. BluePickSlot and RedPickSlot show the team background and an
 * order badge, and CancelPickSlot reverts them. Each frame, the hover highlight colour follows
 * whose turn it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Syvovan.UI;

namespace Ver2
{
    public class ScrimSlot : MonoBehaviour
    {
        public Config Config;

        public UILayoutConfig Layout;

        ScrimUI UI;

        ChampionInfo Info;

        public Image Background;
        public Image Hover;
        public Image Face;
        public I18nLabel Name;
        public I18nLabel Category;
        public Image Order;
        public List<Sprite> OrderSprite;

        /// <summary>
        /// Set by the pick methods and cleared by Init and CancelPickSlot. While it is true,
        /// OnSelect does nothing.
        /// </summary>
        bool Selected;

        public ChampionInfo GetInfo()
        {
            return Info;
        }

        public void Init(ScrimUI ui, ChampionInfo info)
        {
            UI = ui;
            Info = info;

            Selected = false;

            Background.sprite = Layout.GetSprite("ScrimSelectBG");
            Order.gameObject.SetActive(false);

            // The face sprite is taken from the SpriteRenderer on the champion's view prefab.
            var c = Config.GetEntityViewInfo(info.Name).ViewPrefab;
            Face.sprite = c.GetComponent<SpriteRenderer>().sprite;
            Name.text = info.NameKey;
            Category.text = info.Category.ToKey();
        }

        public void OnFocus()
        {
            UI.HoverChampion(Info);
        }

        private void Update()
        {
            // Writes the highlight shader property every frame from ScrimUI's current turn.
            if (UI.IsBlueTurn)
                Hover.material.SetColor("_HighlightColor", Layout.GetColor("BlueTeamLight"));
            else
                Hover.material.SetColor("_HighlightColor", Layout.GetColor("RedTeamLight"));
        }

        public void OnSelect()
        {
            if (Selected)
                return;

            UI.SelectChampion(Info);
        }

        public void BluePickSlot(int order)
        {
            Selected = true;
            Background.sprite = Layout.GetSprite("ScrimSelectBlueBG");
            Order.gameObject.SetActive(true);
            // order indexes OrderSprite directly, so it must lie within the list's range.
            Order.sprite = OrderSprite[order];
        }

        public void RedPickSlot(int order)
        {
            Selected = true;
            Background.sprite = Layout.GetSprite("ScrimSelectRedBG");
            Order.gameObject.SetActive(true);
            Order.sprite = OrderSprite[order];
        }

        public void CancelPickSlot()
        {
            Selected = false;
            Background.sprite = Layout.GetSprite("ScrimSelectBG");
            Order.gameObject.SetActive(false);
        }
    }
}
