/*
 * Runs a champion in a match, with stats built from patch data, base info and the sum of active
 * stat buffs. Each frame Run logs stats and buffs, applies link damage and, while alive, lets the
 * agent act. OnDeath records kills, assists and team score and strips non-permanent states, and
 * HandleRespawn later returns the champion to its team's respawn point. A champion linked through
 * Link is removed at respawn instead.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Champion : Actionable, IChampionable
{
    private readonly ChampionInfo Info;
    public int InfoIndex;
    public int DeathFrame { get; set; } = -1;
    private readonly PatchData Patch;

    public MatchStatWrapper Stat = new MatchStatWrapper();

    public AthleteMatch Athlete;

    public override int LiveTime => Game.Frame - DeathFrame;

    public override string ViewName => Athlete.Name;

    /// <summary>
    /// Rebuilt on every read by summing all AddStatState buffs that have not ended, so each stat
    /// property below scans the states again.
    /// </summary>
    public StatBuff Buffed
    {
        get
        {
            StatBuff sum = new StatBuff();

            foreach (var stat in FindAllState<AddStatState>(s => !s.IsEnd))
            {
                sum.Add(stat.Buff);
            }

            return sum;
        }
    }

    /// <summary>
    /// With RespawnTime 300 and death at frame 1000, frames 1000 to 1299 count as dead; DeathFrame
    /// -1 means no death yet.
    /// </summary>
    public override bool IsDead => DeathFrame >= 0 && Game.Frame - DeathFrame < Game.Config.Setting.RespawnTime;
    /// <summary>
    /// True on one frame only, six frames before the dead window ends: frame 1294 in the same
    /// example.
    /// </summary>
    public bool RespawnFrame => DeathFrame >= 0 && Game.Frame - DeathFrame == Game.Config.Setting.RespawnTime - 6;
    /// <summary>
    /// A 14-frame window, frames 1294 to 1307 in the example, during which ApplyDamage deals
    /// nothing.
    /// </summary>
    public bool AfterRespawn => DeathFrame >= 0 && Game.Frame - DeathFrame >= Game.Config.Setting.RespawnTime - 6 && Game.Frame - DeathFrame <= Game.Config.Setting.RespawnTime + 7;
    public override string ID => Info.Name;
    public int LastAttackTime = -1000;
    public string DeathEffect;
    public string RespawnEffect;

    public override bool CanTarget => !IsDead && !Buffed.NoTarget;
    public override bool CanAllyTarget => !Buffed.NoAllyTarget;

    public override int Attack => Patch.Attack + Info.Attack + Buffed.Attack;
    public override int Magic => Patch.Magic + Info.Magic + Buffed.Magic;
    public override int Defence => Patch.Defence + Info.Defence + Buffed.Defence;
    public override int MaxHp => Patch.MaxHp + Info.MaxHp + Buffed.MaxHp;
    public override int AttackSpeed => Mathf.Max(1, 100 + Buffed.AttackSpeed);
    public override int SkillSpeed => Mathf.Max(1, 100 + Buffed.SkillSpeed);
    /// <summary>
    /// Move speed comes only from buffs, scaled by the percent multiplier with integer division: 50
    /// with MoveSpeedMult 20 gives 60, and a negative result clamps to 0.
    /// </summary>
    public override int MoveSpeed => Mathf.Max(0, Buffed.MoveSpeed * (100 + Buffed.MoveSpeedMult) / 100);
    public override int DefenceIgnore => Buffed.DefenceIgnore;
    public override int MoveSpeedMult => Buffed.MoveSpeedMult;
    public override int HealMult => Buffed.HealMult;
    public override int HealedMult => Buffed.HealedMult;
    public override int TankMult => Buffed.TankMult;
    public override int Vamp => Buffed.Vamp;
    public override bool SuperArmor => Buffed.SuperArmor;

    public Champion AsChampion => this;

    public Champion(Game game, ChampionInfo info, TeamType team, PatchData patch, LinkType link = LinkType.None)
        : base(game, info.Actions, team, patch)
    {
        Patch = patch;
        Info = info;
        InfoIndex = game.Config.GetChampionIndex(info.Name);
        Stat.Stat.Champion = Info.Name;
        // Hp is set only after Patch and Info are stored, because MaxHp reads both.
        Hp = MaxHp;
        Radius = Game.Config.Setting.Radius;

        Position = Game.GetRespawnPosition(team);
        Game.AddEvent(new TargetableSpawnEvent(Name, Game.Frame, Position, GetInfo(), MaxHp, true, link));
    }

    /// <summary>
    /// Takes an explicit position instead of the team's respawn point, and unlike the other
    /// constructor does not look up InfoIndex.
    /// </summary>
    public Champion(Game game, ChampionInfo info, TeamType team, Vector2Int position, PatchData patch, LinkType link = LinkType.None)
        : base(game, info.Actions, team, patch)
    {
        Patch = patch;
        Info = info;
        Stat.Stat.Champion = Info.Name;
        this.Team = team;
        Hp = MaxHp;
        Radius = Game.Config.Setting.Radius;

        Position = position;
        Game.AddEvent(new TargetableSpawnEvent(Name, Game.Frame, Position, GetInfo(), MaxHp, true, link));
    }

    public void RunPassive()
    {
        foreach (var effect in Info.Passive)
        {
            effect.Apply(new ActionTarget(this), new ActionTarget(this));
        }
    }

    public void SetAthlete(AthleteMatch athlete, bool isLastSet, bool isChange)
    {
        this.RemoveState<AthleteBuffState>();

        AddState(new AthleteBuffState(Game, this, athlete, isLastSet, isChange));

        Athlete = athlete;
        Hp = MaxHp;
    }

    public void HandleRespawn()
    {
        if (!RespawnFrame)
        {
            return;
        }

        if (LinkState != LinkType.None)
        {
            Game.RemoveEntity(this);
            return;
        }

        Vector2Int respawnPos = Game.GetRespawnPosition(Team);
        Position = respawnPos;
        Game.AddEvent(new RespawnEvent(Name, Game.Frame, Position));
        if (RespawnEffect != null) Game.AddEvent(new EffectEvent(Name, Game.Frame, RespawnEffect, 0, Vector2Int.zero));
        // Iterates a copy of States so state callbacks can add or remove states without disturbing
        // the loop.
        foreach (State state in new List<State>(States)) state.OnRespawn(this);

        // For 13 frames after respawn the champion gets an action block and super armor, alongside
        // the AfterRespawn damage immunity.
        AddState(new SpawnBlockActionState(Game, 13));
        AddState(new AddStatState(Game, 13, false, new StatBuff() { SuperArmor = true }, ""));
        Hp = MaxHp;
    }

    public override void Run()
    {
        // link 상태일 때 1초마다 한 번씩 데미지 200
        if (LinkState != LinkType.None)
        {
            if (Game.Frame % Game.Config.Setting.FramePerSecond == 0)
            {
                // A null user makes AddStat record nothing for this damage.
                ApplyDamage(null, 200);
            }
        }

        // Logging runs before the death check, so stats and buffs are still reported while the
        // champion is dead.
        if (Game.LogEvent)
        {
            Game.AddEvent(new MatchStatEvent(Name, Game.Frame, FindState<AthleteBuffState>().Athlete.ID, Stat.Stat));

            var icons = FindAllStateWithInterface<IIconState>().Select(s => s.Icon).Where(icon => icon != null && icon != "").ToList();
            StatBuff buff = new StatBuff();
            // Only these four exact types are summed, so any other type the query returns is left
            // out of the logged buff, unlike in Buffed.
            foreach (var stat in FindAllState<AddStatState>(s => !s.IsEnd && (s.GetType() == typeof(AddStatState) || s.GetType() == typeof(AddStatChannelState) || s.GetType() == typeof(ShieldState) || s.GetType() == typeof(ThornState))))
            {
                buff.Add(stat.Buff);
            }
            Game.AddEvent(new BuffStateEvent(Name, Game.Frame, CanAct, buff, icons));
        }

        if (IsDead)
        {
            return;
        }

        Agent.Run();
    }

    public override void RunState()
    {
        Stat.Stat.LiveDuration++;
        base.RunState();
    }

    public override void OnDeath(Actionable killer)
    {
        // DeathFrame is set first so IsDead already holds while states run their death callbacks.
        DeathFrame = Game.Frame;
        foreach (State state in new List<State>(States)) state.OnDeath(killer, this);
         
        if (LinkState != LinkType.None)
        {
            Game.AddEvent(new DeathEvent(Name, Game.Frame, DeathEffect));
            return;
        }
        Stat.Stat.Death++;

        // Assist candidates are champions that interacted within AssistFrame frames; the killer
        // and each candidate are compared through GetLinkEnd.
        List<Champion> interacted = GetAllInteracted(Game.Config.Setting.AssistFrame);
        Actionable killEnd = GetLinkEnd(killer);

        // Kill
        if (killEnd is IChampionable k) k.AsChampion.Stat.Stat.Kill++;

        // Assist
        foreach (Champion champion in interacted)
        {
            // Skips the killer itself, and below the killer's champion when the killer is a
            // championable such as a coffin, so the kill is not also an assist.
            if (killEnd == GetLinkEnd(champion))
            {
                continue;
            }
            if ((killEnd as IChampionable) != null && (killEnd as IChampionable).AsChampion == GetLinkEnd(champion))
            {
                continue;
            }
            champion.Stat.Stat.Assist++;
        }

        Game.AddEvent(new DeathEvent(Name, Game.Frame, DeathEffect));

        if (killEnd as IChampionable != null)
            Game.AddEvent(new KillLogEvent(-1, Game.Frame, killEnd.Team, ((IChampionable)killEnd).AsChampion.ID, ((IChampionable)killEnd).AsChampion.Athlete.Name, ID, Athlete.Name));
        else
            Game.AddEvent(new KillLogEvent(-1, Game.Frame, Team, ID, Athlete.Name, ID, Athlete.Name));

        // 점수
        if (Team == TeamType.Red)
        {
            // The score that rises belongs to the other team, which made the kill.
            Game.AddEvent(new KillEvent(-1, Game.Frame, TeamType.Blue));
            Game.BlueScore++;
        }
        else
        {
            Game.AddEvent(new KillEvent(-1, Game.Frame, TeamType.Red));
            Game.RedScore++;
        }

        // 일시판능력 삭제
        List<State> removed = new List<State>();
        // Non-permanent states are collected first and get OnEnd before removal, so each OnEnd
        // runs while its state is still in States.
        foreach (State state in States)
        {
            if (!state.IsPermanent)
            {
                removed.Add(state);
            }
        }
        foreach (State state in removed)
        {
            state.OnEnd(this);
        }

        States.RemoveAll(s => !s.IsPermanent);

        Hp = MaxHp;
    }

    public override int ApplyDamage(Actionable user, int value)
    {
        if (AfterRespawn)
        {
            return 0;
        }

        // The base result is the damage dealt; AddStat credits the raw value as tanking and the
        // dealt amount to the attacker's dealing.
        int dealt = base.ApplyDamage(user, value);
        AddStat(user, dealt, value);

        return dealt;
    }

    public override int VampHP(int damage, int effectVamp)
    {
        int retVamped = base.VampHP(damage, effectVamp);
        Stat.Stat.Healing += retVamped;
        return retVamped;
    }

    public void AddStat(Targetable user, int damage, int attack)
    {
        if (user == null)
        {
            return;
        }

        Stat.Stat.Tanking += attack;
        if (user is IChampionable u)
        {
            u.AsChampion.Stat.Stat.Dealing += damage;
        }
    }

    public ChampionInfo GetInfo()
    {
        return Info;
    }

    public PatchData GetPatch()
    {
        return Patch;
    }

    /// <summary>
    /// The other champion gets this champion as Linked, the link type, and this champion's Stat in
    /// place of its own.
    /// </summary>
    public void Link(Champion other, LinkType type)
    {
        other.Linked = this;
        other.LinkState = type;
        other.Stat = Stat;
    }
}
