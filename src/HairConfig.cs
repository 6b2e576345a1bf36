/*
 * Holds the sprite and color palettes, with light and dark shades per clothing color, that
 * AthleteConfig passes to AthleteLooks.CreateRandom when building an athlete's look.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ColorSet
{
    public Color Light;
    public Color Dark;
}

[System.Serializable]
public class HairColor
{
    public Color Normal;
    public Color Dark;
    public Color Highlight;
}

[CreateAssetMenu(fileName = "HairConfig", menuName = "Config/HairConfig")]
public class HairConfig : ScriptableObject
{
    public List<Sprite> Hairs;
    public List<ColorSet> Tops;
    public List<ColorSet> Pants;
    public List<ColorSet> Boots;
    public List<HairColor> HairColors;
    public List<Sprite> Necklaces;
    public List<Sprite> Tatoos;
    public List<Sprite> Glasses;
}
