/*
 * Asset holding font settings, chosen by size slot and language, with Default as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ver2
{
    [CreateAssetMenu(fileName = "FontConfig", menuName = "Config/FontConfig")]
    public class FontConfig : ScriptableObject
    {
        public List<FontSetting> Fonts;
        public FontSetting Default;

        public FontSetting GetSetting(int size)
        {
            // Outside play mode the saved language is ignored and "en" is used.
            var lang = Application.isPlaying ? PlayerPrefs.GetString("Language", "en") : "en";
            return GetSetting(size, lang);
        }

        public FontSetting GetSetting(int size, string lang)
        {
            return Fonts.Find((FontSetting s) => {
                // The first match wins, and an empty Lang list accepts any language. So for the
                // same size, language-specific entries must come before catch-all ones.
                return s.ResizerType == size && (s.Lang.Count == 0 || s.Lang.Contains(lang));
            }) ?? Default;
        }
    }
}
