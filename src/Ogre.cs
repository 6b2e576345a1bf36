/*
 * A champion that cannot move by itself: its move speed and move speed multiplier are both fixed
 * at zero, and both constructors only pass their arguments on to Champion.
 */
using UnityEngine;

public class Ogre : Champion
{
    public override int MoveSpeed => 0;
    public override int MoveSpeedMult => 0;

    public Ogre(Game game, ChampionInfo info, TeamType team, PatchData patch, LinkType link = LinkType.None) :
        base(game, info, team, patch, link)
    {
    }
    public Ogre(Game game, ChampionInfo info, TeamType team, Vector2Int position, PatchData patch, LinkType link = LinkType.None) :
        base(game, info, team, position, patch, link)
    {
    }
}
