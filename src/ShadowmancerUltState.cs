/*
 * Team buff that never ends on its own. The caster's copy spreads zero-gain copies to allies. Each
 * respawn of any holder adds a stack to the caster's copy, raising the caster's magic by Stack
 * times MagicPerStack. Holders show custom death and respawn effects until the state ends.
 */
using System.Collections.Generic;

public class ShadowmancerUltState : AddStatState
{
    private Champion Caster;
    public int MagicPerStack = 0;
    private int Stack = 0;
    public ShadowmancerUltState(Game game, Champion caster, int magicPerStack) : base(game, 0, true, new StatBuff())
    {
        Caster = caster;
        MagicPerStack = magicPerStack;
    }

    public override bool IsEnd => false;

    public override void OnStart(Targetable c)
    {
        (c as Champion).DeathEffect = "ShadowmancerDeath";
        (c as Champion).RespawnEffect = "ShadowmancerRespawn";
        // Only the caster's own copy spreads, so ally copies don't spread again.
        if (c != Caster) return;
        var heros = Game.FindChampions((ci) => ci.Team == Caster.Team && ci != Caster && ci.CanAllyTarget);
        foreach (var hero in heros)
        {
            hero.AddState(new ShadowmancerUltState(Game, Caster, 0));
        }
    }

    public override void Run(Targetable c)
    {
        Buff = new StatBuff()
        {
            Magic = Stack * MagicPerStack,
        };
        // A holder that is no longer ally-targetable drops the state.
        if (!c.CanAllyTarget) c.RemoveState<ShadowmancerUltState>();
    }

    public override void OnRespawn(Targetable c)
    {
        Caster.FindState<ShadowmancerUltState>(null).Stack++;
    }

    public override void OnEnd(Targetable c)
    {
        (c as Champion).DeathEffect = null;
        (c as Champion).RespawnEffect = null;
    }

    public override void OnDeath(Actionable killer, Targetable c)
    {
        // Only the caster's own death, and only while it is linked, clears the state from every
        // ally-targetable teammate.
        if (Caster.LinkState == LinkType.None || c != Caster) return;
        var heros = Game.FindChampions((ci) => ci.Team == Caster.Team && ci.CanAllyTarget);
        foreach (var hero in heros)
        {
            hero.RemoveState<ShadowmancerUltState>();
        }
    }
}
