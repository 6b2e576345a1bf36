/*
 * Stores hair placement for each animation sprite and falls back to a zero placement for sprites
 * that have no entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HairPos
{
    public Sprite Ani;
    public Vector2Int Offset;
    public float Rotation;
    public bool DrawNecklace = true;

    /// <summary>
    /// Re-bases the offset against another position: with Offset (3,5), from (1,1) and offset
    /// (0,2), the result is (2,6).
    /// </summary>
    public HairPos Adjust(HairPos from, Vector2Int offset)
    {
        return new HairPos 
        { 
            Ani = this.Ani,
            Offset = this.Offset - from.Offset + offset,
            Rotation = this.Rotation,
            DrawNecklace = this.DrawNecklace
        };
    }
}

[CreateAssetMenu(fileName = "HairPosConfig", menuName = "Config/HairPosConfig")]
public class HairPosConfig : ScriptableObject
{
    public List<HairPos> PositionInfo = new List<HairPos>();

    public HairPos GetPosition(Sprite ani)
    {
        var result = PositionInfo.Find(info => info.Ani == ani);
        if(result == null)
        {
            // The fallback keeps DrawNecklace at its default of true. A found entry is returned as
            // the list's own object, not a copy, so changing it changes the config.
            return new HairPos { Ani = ani, Offset = Vector2Int.zero, Rotation = 0f };
        }
        return result;
    }
}
