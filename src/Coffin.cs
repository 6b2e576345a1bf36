/*
 * Stands in for a champion as a separate targetable whose health, shield and poison are the
 * champion's own; damage and death go to the champion, and most states are forwarded to it. Each
 * frame it reports its health, carries the champion along while the vampire state says it is
 * inside, and removes itself once the champion is dead outside the after-respawn window.
 */
using UnityEngine;

public class Coffin : Targetable, IChampionable
{
    public Champion AsChampion { get; }

    public int LastAttackedTime = 0;
    public override string ID => "Coffin";

    public override int Hp { get => AsChampion.Hp; set => AsChampion.Hp = value; }
    public override int MaxHp => AsChampion.MaxHp;
    public override int Shield => AsChampion.Shield;
    public override int Poison => AsChampion.Poison;

    public Coffin(Champion vampire) : base(vampire.Game, vampire.Team)
    {
        AsChampion = vampire;
        Position = AsChampion.Position;
        Radius = vampire.Radius;

        Game.AddEvent(new TargetableSpawnEvent(Name, Game.Frame, Position, vampire.GetInfo(), vampire.MaxHp, false, LinkType.None));
    }

    public override void AddState(State s)
    {
        // Only action-blocking states and AddStatChannelState stay on the coffin itself.
        if (s.BlockAct || s is AddStatChannelState)
        {
            base.AddState(s);
        }
        else
        {
            AsChampion.AddState(s);
        }
    }

    public override int ApplyDamage(Actionable user, int value)
    {
        LastAttackedTime = Game.Frame;

        return AsChampion.ApplyDamage(user, value);
    }

    public override void Death(Actionable killer)
    {
        AsChampion.Death(killer);
    }

    public override void Run()
    {
        base.Run();

        Game.AddEvent(new ChangeMaxHpEvent(Name, Game.Frame, MaxHp, Hp, Shield, Poison));

        if (AsChampion.FindState<VampireState>().IsInCoffin)
        {
            AsChampion.Position = Position;
            Game.AddEvent(new MoveEvent(AsChampion.Name, Game.Frame, Position, false));
        }

        // A champion in its last six dead frames already counts as AfterRespawn, so the coffin is
        // removed before then.
        if (AsChampion.IsDead && !AsChampion.AfterRespawn)
        {
            IsLive = false;
            Game.AddEvent(new DeathEvent(Name, Game.Frame));
            Game.RemoveEntity(this);
        }
    }
}
