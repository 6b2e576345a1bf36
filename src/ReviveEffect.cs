/*
 * Revives every dead, ally-targetable champion on the user's team by moving its death frame back.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Revive", menuName = "Config/ReviveEffect")]
public class ReviveEffect : ActionEffect
{
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        var ret = user.Target.Game.GetAllLiveEntity<Champion>((c) => c.IsDead && c.Team == user.Target.Team && c.CanAllyTarget);
        foreach (var champ in ret)
        {
            Use(user, champ);
        }
    }

    protected override float EffectScore(Actionable user, ActionTarget target)
    {
        return 2;
    }

    protected virtual void Use(ActionTarget user, Targetable target)
    {
        // DeathFrame becomes Frame - RespawnTime + 7; with RespawnTime 300 at frame 1000 it is set
        // to 707.
        var game = user.Target.Game;
        (target as Champion).DeathFrame = game.Frame - game.Config.Setting.RespawnTime + 7;
    }

    public override bool CanUseTo(ActionTarget user, ActionTarget target)
    {
        // Usable whenever at least one such champion exists, whatever the chosen target is.
        var heros = user.Target.Game.GetAllLiveEntity<Champion>((c) => c.IsDead && c.Team == user.Target.Team && c.CanAllyTarget);
        return heros.Count > 0;
    }
}
