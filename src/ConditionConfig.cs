/*
 * Turns a condition score into a sprite, a color or a text key, using the same five bands in each
 * method. Every list needs at least five entries, lowest band first.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ConditionConfig", menuName = "Config/ConditionConfig")]
public class ConditionConfig : ScriptableObject
{
    public List<Sprite> Sprites;
    public List<Sprite> AddSprites;
    public List<Color> Colors;

    /// <summary>
    /// The band follows condition plus add, but the list follows add alone. For condition 5 and add
    /// 8, the sum 13 falls in the 10 to 29 band, so AddSprites[3] is used.
    /// </summary>
    public Sprite GetConditionSprite(int condition, int add = 0)
    {
        var value = condition + add;
        var list = add == 0 ? Sprites : AddSprites;
        if(value >= 30)
        {
            return list[4];
        }
        if(value >= 10)
        {
            return list[3];
        }
        if(value >= -10)
        {
            return list[2];
        }
        if(value >= -30)
        {
            return list[1];
        }
        return list[0];
    }

    /// <summary>
    /// The bands are: 30 and up is index 4, 10 to 29 is index 3, -10 to 9 is index 2, -30 to -11 is
    /// index 1, and below -30 is index 0.
    /// </summary>
    public Color GetConditionColor(int condition)
    {
        if(condition >= 30)
        {
            return Colors[4];
        }
        if(condition >= 10)
        {
            return Colors[3];
        }
        if(condition >= -10)
        {
            return Colors[2];
        }
        if(condition >= -30)
        {
            return Colors[1];
        }
        return Colors[0];
    }

    public string GetConditionKey(int condition)
    {
        if(condition >= 30)
        {
            return "athlete.stat.condition.best";
        }
        if(condition >= 10)
        {
            return "athlete.stat.condition.good";
        }
        if(condition >= -10)
        {
            return "athlete.stat.condition.normal";
        }
        if(condition >= -30)
        {
            return "athlete.stat.condition.bad";
        }
        return "athlete.stat.condition.worst";
    }
}
