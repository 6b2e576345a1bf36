/// <summary>
/// Scales a stat buff by the champion's missing HP and swaps its base attack when HP is low.
/// OnStart stores the original base attack. Each Run sets the ratio to the percent of HP missing,
/// e.g. 300 of 1000 gives 30, or to 100 minus Cut while an UltBerserkerState is present. Below
/// ApplyRatio percent of max HP, or during that ultimate, the buffed attack fills the base attack
/// slot; otherwise the original returns. A SAttack flag event fires only when the slot changes.
/// </summary>
public class BerserkerState : AddStatState
{
    public int ApplyRatio;
    private readonly StatBuff LastBuff;
    private ActionPlayer BaseAttack;
    private ActionPlayer BuffedAttack;

    public override bool IsEnd { get { return false; } }

    public BerserkerState(Game game, StatBuff buff, ActionPlayer buffedAttack, int applyRatio)
        : base(game, -1, true, buff, null)
    {
        ApplyRatio = applyRatio;
        LastBuff = buff;
        BuffedAttack = buffedAttack;
    }

    public override void OnStart(Targetable t)
    {
        base.OnStart(t);

        var c = t as IChampionable;
        if (c == null)
            return;
        BaseAttack = c.AsChampion.Actions.Find(a => a.Action.Name == "BaseAttack");
    }

    public override void Run(Targetable t)
    {
        var c = t as IChampionable;
        if (c == null)
            return;
        var champion = c.AsChampion;
        var ultState = t.FindState<UltBerserkerState>();
        int ratio = ultState == null ? (champion.MaxHp - champion.Hp) * 100 / champion.MaxHp : 100 - ultState.Cut;
        Buff = LastBuff.Ratio(ratio);
        int baseIndex;
        if (ultState != null || champion.Hp < champion.MaxHp * ApplyRatio / 100)
        {
            baseIndex = champion.Actions.FindIndex(a => a.Action.Name == "BaseAttack");
            if (champion.Actions[baseIndex] != BuffedAttack)
                champion.Game.AddEvent(new FlagEvent(champion.Name, champion.Game.Frame, "SAttack", true));
            champion.Actions[baseIndex] = BuffedAttack;
            return;
        }
        baseIndex = champion.Actions.FindIndex(a => a.Action.Name == "BaseAttack");
        if (champion.Actions[baseIndex] != BaseAttack)
            champion.Game.AddEvent(new FlagEvent(champion.Name, champion.Game.Frame, "SAttack", false));
        champion.Actions[baseIndex] = BaseAttack;
    }
}
