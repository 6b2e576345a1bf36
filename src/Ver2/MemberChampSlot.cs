/*
 * Fills a small champion-experience badge: the champion's face sprite from the config, an
 * experience value and an optional localized name. The delta overload adds a signed change whose
 * colour and arrow sprite show up, unchanged or down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2
{
    public class MemberChampSlot : MonoBehaviour
    {
        public Config Config;
        public Syvovan.UI.UILayoutConfig LayoutConfig;

        public Image Face;
        public Text Exp;
        public Text Delta;
        public Image Change;
        public I18nLabel Name;

        public void Init(ChampionExp exp, bool useValue = true)
        {
            // With useValue false the value text is hidden, but the face and name are still set.
            Exp.gameObject.SetActive(useValue);
            Init(exp.Name, exp.ToString());
        }

        public void Init(ChampionExp exp, int delta)
        {
            Init(exp);
            // The format gives "+3" for 3, "-2" for -2 and "+0" for 0.
            Delta.text = delta.ToString("+#;-#;+0");
            if (delta > 0)
            {
                Delta.color = LayoutConfig.GetColor("Up");
                Change.sprite = LayoutConfig.GetSprite("StatUp");
            }
            else if (delta == 0)
            {
                Delta.color = LayoutConfig.GetColor("White");
                Change.sprite = LayoutConfig.GetSprite("StatUnchange");
            }
            else
            {
                Delta.color = LayoutConfig.GetColor("Down");
                Change.sprite = LayoutConfig.GetSprite("StatDown");
            }
        }

        /// <summary>
        /// Sets only the face sprite and leaves the value and name untouched.
        /// </summary>
        public void Init(string name)
        {
            Face.sprite = Config.GetEntityViewInfo(name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        }

        public void Init(string name, string value)
        {
            // When the value label is an I18nLabel, the value is passed as its "value" build
            // parameter instead of overwriting its text key.
            if (Exp is I18nLabel i18n)
            {
                i18n.SetBuildParam(new Dictionary<string, string> { { "value", value.ToString() } });
            }
            else
            {
                Exp.text = value;
            }

            // The name label is optional; when it is unassigned, only the value and face are set.
            if(Name)
            {
                Name.text = "champion." + name.ToLower();
            }
            Face.sprite = Config.GetEntityViewInfo(name).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        }
    }
}
