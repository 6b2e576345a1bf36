/*
 * A temporary copy of a target champion that fights for the caster's team, using the target's
 * actions and patch, the caster's attack and magic buffs, and its own HP. Each Run first logs its
 * buffs if event logging is on. It then removes a dead illusion after a short delay, kills a live
 * one when its time runs out or its target dies, or otherwise lets its agent act. Damage it takes
 * and healing it does count toward the caster's statistics, and part of the damage it takes can be
 * passed on to the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Illusion : Actionable, IChampionable
{
    public int LastAttackTime = -1000;
    bool DeadFlag;
    readonly PatchData Patch;
    public AthleteMatch Athlete;
    int Duration;
    private int MaxHpValue;
    private int DamageShare;
    private Champion Target;
    private bool CanAttack;
    private int DeadFrame = -1;

    /// <summary>
    /// Sums the buffs of every unfinished AddStatState and rebuilds the sum on each read, so each
    /// stat property below walks the state list again.
    /// </summary>
    private StatBuff Buffed
    {
        get
        {
            var a = new StatBuff();
            foreach (var s in FindAllState<AddStatState>(s => !s.IsEnd))
            {
                a.Add(s.Buff);
            }
            return a;
        }
    }

    public override bool IsDead => DeadFlag;

    private ChampionInfo Info => Target.GetInfo();

    public override string ID => "Illusion";

    public override string ViewName => Athlete.Name;

    public override bool CanTarget => !IsDead && !Buffed.NoTarget;

    public override bool CanAllyTarget => false;

    /// <summary>
    /// Attack and magic add the caster's buffs, not the illusion's, to the target's base and patch
    /// values.
    /// </summary>
    public override int Attack => Patch.Attack + Info.Attack + AsChampion.Buffed.Attack;

    public override int Magic => Patch.Magic + Info.Magic + AsChampion.Buffed.Magic;

    public override int Defence => 0;

    public override int MaxHp => MaxHpValue;

    public override int AttackSpeed => Mathf.Max(1, 100 + Buffed.AttackSpeed);

    public override int SkillSpeed => Mathf.Max(1, 100 + Buffed.SkillSpeed);

    public override int MoveSpeed => Buffed.MoveSpeed;
    public override int DefenceIgnore => Buffed.DefenceIgnore;

    public override int MoveSpeedMult => Buffed.MoveSpeedMult;
    public override int HealMult => Buffed.HealMult;
    public override int HealedMult => Buffed.HealedMult;
    public override int TankMult => Buffed.TankMult;
    public override int Vamp => Buffed.Vamp;
    public override bool SuperArmor => Buffed.SuperArmor;

    public Champion AsChampion { get; }

    /// <summary>
    /// Only Move and BaseAttack are offered, and nothing when the illusion was made unable to
    /// attack; ultimates are skipped under NotUltLink, and Move is skipped when movement is
    /// blocked.
    /// </summary>
    public override List<ActionPlayer> ValidActions
    {
        get
        {
            if (!CanAttack) return new List<ActionPlayer>();
            if (!CanAct) return new List<ActionPlayer>();
            var list = new List<ActionPlayer>();
            foreach (var action in Actions)
            {
                if (action.Name != "Move" && action.Name != "BaseAttack") continue;
                if (!action.CanUse) continue;
                if (action.Action.IsUlt && LinkState == LinkType.NotUltLink) continue;
                if (!CanMove && action.Name == "Move") continue;
                list.Add(action);
            }
            return list;
        }
    }

    public ChampionInfo GetInfo()
    {
        return Info;
    }

    /// <summary>
    /// MaxHpValue is set before Hp because MaxHp reads it, and Target before the spawn event
    /// because Info reads it; the first MoveState walks the illusion from pos to pos plus offset.
    /// </summary>
    public Illusion(Champion caster, bool canAttack, int duration, int maxHp, int damageShare, Vector2Int pos, Vector2Int offset, Champion target) : base(caster.Game, target.GetInfo().Actions, new List<ActionBase>(), caster.Team, target.GetPatch())
    {
        AsChampion = caster;
        MaxHpValue = maxHp;
        CanAttack = canAttack;
        Hp = MaxHp;
        Target = target;
        Duration = duration;
        Radius = Game.Config.Setting.Radius;
        Position = pos;
        Patch = Target.GetPatch();
        DamageShare = damageShare;
        Athlete = AsChampion.Athlete;
        Game.AddEvent(new TargetableSpawnEvent(Name, Game.Frame, Position, Info, MaxHp, false, LinkType.None));
        AddState(new MoveState(Game, pos + offset, 3, 2, MoveType.Move, true, false));
    }

    public override void Run()
    {
        if (Game.LogEvent)
        {
            var icons = FindAllState<TimeState>().Select(s => s.Icon).Where(icon => icon != null && icon != "").ToList();

            var buff = new StatBuff();
            foreach (var s in FindAllState<AddStatState>(s => !s.IsEnd && (s.GetType() == typeof(AddStatState) || s.GetType() == typeof(ShieldState))))
            {
                buff.Add(s.Buff);
            }
            Game.AddEvent(new BuffStateEvent(Name, Game.Frame, CanAct, buff, icons));
        }
        if (IsDead)
        {
            // A dead illusion stays for 20 frames after DeadFrame: dying at frame 100 means
            // removal at frame 121.
            if (Game.Frame > DeadFrame + 20)
                Game.RemoveEntity(this);
        }
        else if (Game.Frame >= StartFrame + Duration || Target.IsDead)
        {
            // Lifetime counts from StartFrame: an illusion spawned at frame 50 with duration 300
            // dies at frame 350, or earlier if its target dies.
            Death(null);
        }
        else
            Agent.Run();
    }

    public override void RunState()
    {
        // A dead illusion keeps its states frozen while it waits to be removed.
        if (IsDead) return;
        base.RunState();
    }

    public override void OnDeath(Actionable killer)
    {
        Game.AddEvent(new DeathEvent(Name, Game.Frame, null));
        DeadFlag = true;
        DeadFrame = Game.Frame;
    }

    public override int ApplyDamage(Actionable user, int value)
    {
        var result = base.ApplyDamage(user, value);
        // Tanking is credited with the result of the base damage step, not the raw value.
        AddStat(user, result);

        if (DamageShare > 0 && !Target.IsDead)
        {
            // The share is a percentage of the raw incoming value: 200 damage with share 30 sends
            // 60 to the target, dealt in the caster's name.
            Target.ApplyDamage(AsChampion, value * DamageShare / 100);
            Game.AddEvent(new FlashEvent(Target.Name, Game.Frame, new Color(1, 1, 1)));
            Game.AddEvent(new EffectEvent(Name, Game.Frame, "LineEffect", 0, Target.Name, Vector2Int.zero, Vector2Int.zero));
        }

        return result;
    }

    public override int VampHP(int damage, int effectVamp)
    {
        var result = base.VampHP(damage, effectVamp);
        // Healing gained through vamp counts toward the caster's statistics.
        AsChampion.Stat.Stat.Healing += result;
        return result;
    }

    void AddStat(Targetable user, int damage)
    {
        AsChampion.Stat.Stat.Tanking += damage;
        if (user is IChampionable c)
        {
            c.AsChampion.Stat.Stat.Dealing += damage;
        }
    }
}
