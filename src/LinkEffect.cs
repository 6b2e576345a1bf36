/*
 * Clones the casting champion as a linked NotUltLink ally on the same team at x - 25, copies its
 * athlete buff settings, and registers the clone. Users that are not champions get no effect.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Link", menuName = "Config/LinkEffect")]
public class LinkEffect : ActionEffect
{
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if(user.Target is not IChampionable champion)
            return;
        Champion c = champion.AsChampion;
        Game game = user.Target.Game;
        Vector2Int pos = user.Target.Position;
        pos.x -= 25;

        Champion link = new Champion(game, c.GetInfo(), user.Target.Team, pos, c.GetPatch(), LinkType.NotUltLink);
        var state = user.Target.FindState<AthleteBuffState>();
        link.SetAthlete(state.Athlete, state.IsLastSet, state.IsChange);
        c.Link(link, LinkType.NotUltLink);

        game.AddEntity(link);
    }
}
