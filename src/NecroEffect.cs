/*
 * Raises a copy of an enemy champion on the caster's team at the caster's position plus Offset.
 * The copy is linked to the caster as an UltLink with the caster's athlete settings, and its
 * passive runs before it is added to the game.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Necro", menuName = "Config/NecroEffect")]
public class NecroEffect : ActionEffect
{
    public Vector2Int Offset;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        if(user.Target is not IChampionable champion)
            return;
        Game game = user.Target.Game;
        // Searches all enemy champions, not only live ones, and picks the largest DeathFrame. If
        // there is no match, nothing is spawned.
        Champion targetChampion = game.GetAllEntity<Champion>(f => f.Team != user.Target.Team).MaxBy(c => c.DeathFrame);
        if(targetChampion == null)
            return;
        Vector2Int pos = user.Target.Position + Offset;
        Champion c = new Champion(game, targetChampion.GetInfo(), user.Target.Team, pos, targetChampion.GetPatch(), LinkType.UltLink);
        var state = user.Target.FindState<AthleteBuffState>();
        c.SetAthlete(state.Athlete, state.IsLastSet, state.IsChange);
        champion.AsChampion.Link(c, LinkType.UltLink);
        c.RunPassive();
        game.AddEntity(c);
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2f;
    }
}
