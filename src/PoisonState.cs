/*
 * Deals a pool of poison as damage over time. Every Period frames after StartFrame it removes up
 * to Damage HP, but never more than the remaining pool or the current HP. The state ends once the
 * pool is empty. Champions credit the damage to the caster, and the caster is passed to Death on a
 * kill.
 */
using UnityEngine;

public class PoisonState : State
{
    private readonly int Period;
    public int Poison;
    private readonly int Damage;
    private readonly int StartFrame;
    private readonly Actionable Caster;

    public override bool IsEnd { get { return Poison == 0; } }

    public PoisonState(Actionable caster, int poison, int period, int damage, int startFrame)
    {
        Caster = caster;
        Poison = poison;
        Period = period;
        Damage = damage;
        StartFrame = startFrame;
    }

    public override void OnStart(Targetable c)
    {
        c.Game.AddEvent(new AddPoisonEvent(c.Name, c.Game.Frame, Poison));
    }

    public override void Run(Targetable c)
    {
        // The start frame itself is skipped, so the first tick falls Period frames later.
        if (c.Game.Frame == StartFrame)
            return;
        if ((c.Game.Frame - StartFrame) % Period != 0)
            return;

        // E.g. Damage 10, pool 4 and HP 50 take 4; with a DeathlessState and HP 3, only 2 are
        // taken.
        int damage = Mathf.Min(Damage, Poison, c.Hp);
        if (c.FindState<DeathlessState>() != null)
            damage = Mathf.Min(damage, c.Hp - 1);
        // A zero tick leaves the pool unchanged, so poison on a deathless target at 1 HP does not
        // end.
        if (damage == 0)
            return;

        c.Game.AddEvent(new PoisonDamageEvent(c.Name, c.Game.Frame, damage));

        c.Hp = c.Hp - damage;
        Poison -= damage;
        if (Poison < 0)
            UnityEngine.Debug.LogWarning(string.Format("negative poison, {0}", Poison));

        var champion = c as IChampionable;
        if(champion != null)
            champion.AsChampion.AddStat(Caster, damage, damage);
        if (c.Hp <= 0)
            c.Death(Caster);
    }
}
