/*
 * Replaces the holder's base attack with a buffed action for as long as the state lasts, along
 * with a stat buff. OnStart stores the current base attack before replacing it, and OnEnd puts it
 * back. A holder that is not a champion keeps only the stat buff. The state never ends by itself.
 */
using UnityEngine;

public class DemonState : AddStatState
{
    private ActionPlayer BaseAttack;
    private ActionPlayer BuffedAttack;

    public override bool IsEnd { get { return false; } }

    public DemonState(Game game, ActionPlayer attack, StatBuff buff, string name)
        : base(game, -1, false, buff, name)
    {
        BuffedAttack = attack;
    }

    public override void OnStart(Targetable t)
    {
        base.OnStart(t);

        var c = t as IChampionable;
        if (c == null)
            return;
        BaseAttack = c.AsChampion.Actions.Find(a => a.Action.Name == "BaseAttack");
        var ind = c.AsChampion.Actions.FindIndex(a => a.Action.Name == "BaseAttack");
        c.AsChampion.Actions[ind] = BuffedAttack;
    }

    public override void OnEnd(Targetable t)
    {
        base.OnEnd(t);

        var c = t as IChampionable;
        if (c == null)
            return;
        var ind = c.AsChampion.Actions.FindIndex(a => a.Action.Name == "BaseAttack");
        c.AsChampion.Actions[ind] = BaseAttack;
    }
}
