/*
 * Champion config asset whose two Create overloads each build an Ogre, with or without an explicit
 * position, forwarding the game, team, patch and link.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OgreInfo", menuName = "ChampionConfig/Ogre")]
public class OgreInfo : ChampionInfo
{
    public override Champion Create(Game game, TeamType team, PatchData patch, LinkType link = LinkType.None)
    {
        return new Ogre(game, this, team, patch, link);
    }

    public override Champion Create(Game game, TeamType team, Vector2Int pos, PatchData patch, LinkType link = LinkType.None)
    {
        return new Ogre(game, this, team, pos, patch, link);
    }
}
