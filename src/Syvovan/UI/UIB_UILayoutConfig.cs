/*
 * Holds the named sprites and colours used by layouts, as serialized lists on an asset. GetSprite
 * and GetColor index them through dictionaries built by BuildDict. When the game is not playing
 * the dictionaries are rebuilt on every lookup, so edits to the lists show up at once; during play
 * they are built once and cached.
 */
using System;
using UnityEngine;

namespace Syvovan.UI
{
    [Serializable]
    public class UISpriteResource
    {
        public string Name;
        public Sprite Image;
    }

    [Serializable]
    public class UIFontResource
    {
        public string Name;
        public Font Font;
    }

    [Serializable]
    public class UIColorResource
    {
        public string Name;
        public Color Color;
    }

    [CreateAssetMenu(fileName = "UILayoutConfig", menuName = "UILayoutConfig")]
    public class UILayoutConfig : ScriptableObject
    {
        public System.Collections.Generic.List<UISpriteResource> Sprites;
        public System.Collections.Generic.List<UIColorResource> Colors;
        private System.Collections.Generic.Dictionary<string, UISpriteResource> SpriteDict;
        private System.Collections.Generic.Dictionary<string, UIColorResource> ColorDict;

        /// <summary>
        /// A duplicate name logs a warning, and the later entry replaces the earlier one.
        /// </summary>
        private void BuildDict()
        {
            SpriteDict = new System.Collections.Generic.Dictionary<string, UISpriteResource>();
            foreach (var sprite in Sprites)
            {
                if (SpriteDict.ContainsKey(sprite.Name))
                {
                    Debug.LogWarning($"Sprite {sprite.Name} already exists");
                    SpriteDict[sprite.Name] = sprite;
                }
                else
                {
                    SpriteDict.Add(sprite.Name, sprite);
                }
            }

            ColorDict = new System.Collections.Generic.Dictionary<string, UIColorResource>();
            foreach (var color in Colors)
            {
                if (ColorDict.ContainsKey(color.Name))
                {
                    Debug.LogWarning($"Color {color.Name} already exists");
                    ColorDict[color.Name] = color;
                }
                else
                {
                    ColorDict.Add(color.Name, color);
                }
            }
        }

        public Sprite GetSprite(string key)
        {
            // In play mode the cached dictionaries are reused. The ColorDict check in GetColor
            // covers both dictionaries, because BuildDict always builds the two together.
            if (!Application.isPlaying || SpriteDict == null)
            {
                BuildDict();
            }

            // An unknown key throws KeyNotFoundException.
            return SpriteDict[key].Image;
        }

        public Color GetColor(string key)
        {
            if (!Application.isPlaying || ColorDict == null)
            {
                BuildDict();
            }

            return ColorDict[key].Color;
        }
    }
}
