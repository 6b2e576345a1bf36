/*
 * A summoned fighter that belongs to a caster Champion and shares its team. Its combat stats are
 * base values plus the summed buffs of every active AddStatState, recomputed on each property
 * read. Each frame, Run optionally logs its visible buffs, then either drives its Agent or, once
 * dead, waits just over 20 frames before removing itself. Damage taken, damage dealt to it and
 * vamp healing are credited to the caster champion's statistics.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Ghoul: Actionable,IChampionable
{
    public Champion AsChampion { get; }
    bool DeadFlag;

    readonly int BaseAttack;
    readonly int BaseDefence;
    readonly int BaseHp;
    /// <summary>
    /// Rebuilt from scratch on every access, so a buff that ends stops counting at once. Each stat
    /// property below reads it again.
    /// </summary>
    StatBuff Buffed {
        get {
            var r = new StatBuff();
            foreach (var state in FindAllState<AddStatState>(s => !s.IsEnd))
            {
                r.Add(state.Buff);
            }
            return r;
        } }
    public override bool IsDead => DeadFlag;
    public override string ID => "Ghoul";
    public override bool CanTarget => !IsDead && !Buffed.NoTarget;
    public override int Attack => BaseAttack + Buffed.Attack;
    public override int Defence => BaseDefence + Buffed.Defence;
    public override int MaxHp => BaseHp + Buffed.MaxHp;
    public override int AttackSpeed => Mathf.Max(1, 100 + Buffed.AttackSpeed);
    public override int SkillSpeed => 100;
    /// <summary>
    /// There is no base move speed, so speed comes from buffs alone. MoveSpeed 300 with
    /// MoveSpeedMult -50 gives 150, and the result never drops below 1.
    /// </summary>
    public override int MoveSpeed => Mathf.Max(1, Buffed.MoveSpeed * (100 + Buffed.MoveSpeedMult) / 100);
    public override int MoveSpeedMult => Buffed.MoveSpeedMult;
    public override int Vamp => Buffed.Vamp;
    public override bool SuperArmor => Buffed.SuperArmor;
    public override string ViewName => "entity.ghoul";
    public int LastAttackTime = -1000;
    int DeadFrame = -1;
    public Ghoul(Champion caster, Vector2Int pos, int hp, int atk, int def, List<ActionBase> actions) : base(caster.Game, actions, caster.Team, new PatchData(""))
    {
        BaseHp = hp;
        BaseAttack = atk;
        BaseDefence = def;
        AsChampion = caster;
        // Must follow the base assignments, because MaxHp reads BaseHp.
        Hp = MaxHp;
        Radius = Game.Config.Setting.Radius;
        Position = pos;
        Game.AddEvent(new TargetableSpawnEvent(
            Name, Game.Frame,
            Position,
            null, MaxHp, false, LinkType.None));
    }
    public override void Run()
    {
        if (Game.LogEvent)
        {
            var t = FindAllState<TimeState>(null).Select(s=>s.Icon).Where(icon => icon !=null && icon != "").ToList();
            var b = new StatBuff();
            
            // Only the exact types AddStatState and ShieldState are logged, so other subclasses
            // are left out of the event.
            foreach(var state in FindAllState<AddStatState>(s=>!s.IsEnd && (s.GetType()==typeof(AddStatState) || s.GetType()==typeof(ShieldState))))
            {
            b.Add(state.Buff);
            }
            
            Game.AddEvent(new BuffStateEvent(Name, Game.Frame, CanAct,b, t));
            

        }
        if (IsDead)
        {
            if(Game.Frame> DeadFrame + 20)
            {
                Game.RemoveEntity(this);

            }

            return;
        }
        Agent.Run();
    }

    public override void RunState()
    {
        if (IsDead) return;
        base.RunState();
    }

    public override void OnDeath(Actionable killer)
    {
        Game.AddEvent(new DeathEvent(Name, Game.Frame));
        DeadFlag = true;
        DeadFrame = Game.Frame;
    }

    public override int ApplyDamage(Actionable user, int value)
    {
        var d = base.ApplyDamage(user, value);
        AddStat(user, d, value);
        return d;
    }
    public override int VampHP(int damage, int effectVamp)
    {
        var r = base.VampHP(damage, effectVamp);
        AsChampion.Stat.Stat.Healing += r;
        return r;
    }

    void AddStat(Targetable user, int damage, int attack)
    {
        // The caster's Tanking grows by the raw incoming value. The attacker's Dealing, when it is
        // championable, grows by the damage actually applied.
        AsChampion.Stat.Stat.Tanking += attack;
        if(user is IChampionable c)
        {
            c.AsChampion.Stat.Stat.Dealing += damage;
        }
    }
}
