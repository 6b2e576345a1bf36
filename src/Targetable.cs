/*
 * Base for targetable units. It holds team, stats and a list of states, and drives the state
 * lifecycle: AddState starts a state and runs it at once, RunState ends expired states and then
 * runs the rest each frame, and the RemoveState methods end states early. It derives shields,
 * poison and target lists from states and live entities. Incoming damage is resolved through
 * Formula, shields and DeathlessState. On death it fires OnKillInteract on the linked actionables
 * of enemy champions, found by walking recent interactions transitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InteractInfo
{
    public int Frame;
    public Champion Target;
}

public abstract class Targetable : Entity
{
    public TeamType Team;
    private int LiveFrame = 0;
    public int Dealing = 0;
    public int Healing = 0;
    public int LastActionAttackedFrame;

    public virtual int Hp { get; set; }
    public virtual int SkillSpeed { get; set; } = 100;

    public virtual bool CanTarget => true;
    public virtual bool CanAllyTarget => true;

    public virtual bool IsDead => !IsLive;
    // 생존 시간
    public virtual int LiveTime => LiveFrame;
    /// <summary>
    /// Sum of all ShieldState amounts, recomputed on every read.
    /// </summary>
    public virtual int Shield
    {
        get
        {
            int value = 0;
            foreach (var s in States)
            {
                if (s is ShieldState shield)
                {
                    value += shield.Shield;
                }
            }

            return value;
        }
    }

    /// <summary>
    /// Sum of all PoisonState amounts, recomputed on every read.
    /// </summary>
    public virtual int Poison
    {
        get
        {
            int value = 0;
            foreach (var s in States)
            {
                if (s is PoisonState poison)
                {
                    value += poison.Poison;
                }
            }

            return value;
        }
    }

    public List<Targetable> Allies
    {
        get
        {
            var result = new List<Targetable>();
            foreach (var c in Targets)
            {
                // Excludes this unit and any unit that refuses ally targeting.
                if (c.Team == Team && c != this && c.CanAllyTarget)
                {
                    result.Add(c);
                }
            }

            return result;
        }
    }

    public List<Targetable> Enemies
    {
        get
        {
            var result = new List<Targetable>();
            foreach (var c in Targets)
            {
                // Under a taunt, Targets holds only own-team units plus the taunter, so Enemies is
                // at most the taunter.
                if (c.Team != Team)
                {
                    result.Add(c);
                }
            }

            return result;
        }
    }

    public List<Targetable> Targets
    {
        get
        {
            var taunt = FindState<TauntState>();
            // Without a taunt, every live targetable entity counts. With one, only own-team units
            // count, plus the taunter while it can be targeted.
            if (taunt == null)
            {
                return Game.GetAllLiveEntity<Targetable>(c => c.CanTarget);
            }

            var targets = Game.GetAllLiveEntity<Targetable>(c => c.CanTarget && c.Team == Team);
            if (!taunt.Target.CanTarget) return targets;
            targets.Add(taunt.Target);
            return targets;
        }
    }

    // 물리 공격력
    public virtual int Attack { get; set; }
    // 마법 공격력
    public virtual int Magic { get; set; }
    // 방어력
    public virtual int Defence { get; set; }

    // 최대 체력
    public virtual int MaxHp { get; set; }
    public virtual int AttackSpeed { get; set; }
    public virtual int MoveSpeed { get; set; }
    public virtual int MoveSpeedMult { get; set; }
    public virtual int Vamp { get; set; }
    public virtual int HealMult { get; set; }
    public virtual int HealedMult { get; set; }
    public virtual int TankMult { get; set; }
    public virtual int DefenceIgnore { get; set; }
    public virtual bool SuperArmor { get; set; }
    public int AttackRank => Dealing;
    public int HpRank
    {
        get
        {
            var origin = this.Dealing + this.Healing * 2;
            // Hp is clamped to 100..300, so the multiplier runs from 3.0 down to 1.0. For example,
            // Dealing 100, Healing 50 and Hp 200 give 200 * 2.0 = 400.
            var f = (400 - Mathf.Clamp(Hp, 100, 300)) * 0.01f;
            var p = (int)(origin * f);
            return p;
        }
    }

    public List<InteractInfo> Interacted = new();

    public delegate bool StateFilter(State state);

    public delegate bool StateFilter<T>(T state) where T : State;

    /// <summary>
    /// Insertion order matters. FindState returns the first match, and lookups for an earlier
    /// instance of a type rely on new states being appended.
    /// </summary>
    protected List<State> States = new();
    protected bool IsLive = true;
    private readonly List<State> EndStates = new();
    /// <summary>
    /// Reused scratch lists for RunState, so the loops that call OnEnd and Run never walk States
    /// itself.
    /// </summary>
    private readonly List<State> NowRun = new();

    public Targetable(Game game, TeamType team) : base(game)
    {
        Team = team;
    }

    public void RemoveState(StateFilter filter)
    {
        // All matches are collected before any OnEnd runs, and then removed together.
        var willRemove = new List<State>();
        foreach (var e in States)
        {
            if (filter(e))
            {
                willRemove.Add(e);
            }
        }

        foreach (var e in willRemove)
        {
            e.OnEnd(this);
        }

        States.RemoveAll(s => willRemove.Contains(s));
    }

    public void RemoveState<T>() where T : State
    {
        foreach (var e in States)
        {
            if (e is T)
            {
                e.OnEnd(this);
            }
        }

        States.RemoveAll(s => s is T);
    }

    public List<T> FindAllState<T>(StateFilter<T> filter = null) where T : State
    {
        var result = new List<T>();
        foreach (var e in States)
        {
            if (e is T r)
            {
                if (filter == null || filter(r))
                {
                    result.Add(r);
                }
            }
        }

        return result;
    }

    public List<T> FindAllStateWithInterface<T>()
    {
        var result = new List<T>();
        foreach (var e in States)
        {
            if (e is T s)
            {
                result.Add(s);
            }
        }

        return result;
    }

    public State FindState(StateFilter<State> filter = null)
    {
        foreach (var e in States)
        {
            if (filter == null || filter(e))
            {
                return e;
            }
        }

        return null;
    }

    public T FindState<T>(StateFilter<T> filter = null) where T : State
    {
        foreach (var e in States)
        {
            if (e is T r)
            {
                if (filter == null || filter(r))
                {
                    return r;
                }
            }
        }

        return null;
    }

    public bool HasState<T>(StateFilter<T> filter = null) where T : State => FindState<T>(filter) != null;

    /// <summary>
    /// The new state is appended, started and then run once straight away, so periodic states fire
    /// on the frame they are added.
    /// </summary>
    public virtual void AddState(State s)
    {
        States.Add(s);
        s.OnStart(this);
        s.Run(this);
    }

    public override void Run()
    {
        LiveFrame++;
    }

    public virtual void RunState()
    {
        EndStates.Clear();
        foreach (var state in States)
        {
            if (state.IsEnd)
            {
                EndStates.Add(state);
            }
        }

        // An expired state gets a final Run only if it sets RunOnEndFrame. It then gets OnEnd,
        // before removal.
        foreach (var state in EndStates)
        {
            if (state.RunOnEndFrame) state.Run(this);
            state.OnEnd(this);
        }

        States.RemoveAll(s => s.IsEnd);
        NowRun.Clear();
        // Dead units run only states flagged RunOnDead. NowRun is a snapshot, so states added
        // during a Run are not run again in this loop.
        if (IsDead)
        {
            NowRun.AddRange(States.Where(s => s.RunOnDead));
        }
        else
        {
            foreach (var state in States)
            {
                NowRun.Add(state);
            }
        }

        foreach (var state in NowRun)
        {
            state.Run(this);
        }
    }

    public virtual void CallStateAttack(Targetable target)
    {
        foreach (var state in States)
        {
            state.OnAttack(this, target);
        }
    }

    /// <summary>
    /// Only champion-like units are logged, together with the frame, for assist tracking.
    /// </summary>
    public void Interact(Targetable other)
    {
        if (other is IChampionable c)
        {
            Interacted.Add(new InteractInfo()
            {
                Frame = Game.Frame,
                Target = c.AsChampion
            });
        }
    }

    /// <summary>
    /// A breadth-first walk. Starting from this unit's recent interactions, it follows each found
    /// champion's own Interacted list, keeping enemies of this unit seen within the last frame
    /// frames. The set prevents repeats.
    /// </summary>
    protected List<Champion> GetAllInteracted(int frame)
    {
        var r = new HashSet<Champion>();
        var queue = new Queue<Champion>();
        foreach (var info in Interacted)
        {
            if (info.Frame >= Game.Frame - frame && !r.Contains(info.Target) && info.Target.Team != Team)
            {
                r.Add(info.Target);
                queue.Enqueue(info.Target);
            }
        }

        while (queue.Count > 0)
        {
            foreach (var info in queue.Dequeue().Interacted)
            {
                if (info.Frame >= Game.Frame - frame && !r.Contains(info.Target) && info.Target.Team != Team)
                {
                    r.Add(info.Target);
                    queue.Enqueue(info.Target);
                }
            }
        }

        return r.ToList();
    }

    public virtual void Death(Actionable killer)
    {
        // OnDeath runs first, so the unit is already removed and marked dead when the kill effects
        // fire.
        OnDeath(killer);

        var list = GetAllInteracted(Game.Config.Setting.AssistFrame);
        var beenHandled = new HashSet<Actionable>();
        // 최초 가해자한테 보상 처리
        foreach (var c in list)
        {
            // Rewards go to the end of each champion's link chain, once per actionable, even when
            // several champions share it. Copying States lets handlers add or remove states.
            var actionable = c.GetLinkEnd(c);
            if (!beenHandled.Contains(actionable))
            {
                beenHandled.Add(actionable);
                foreach (var state in new List<State>(actionable.States))
                {
                    state.OnKillInteract(this);
                }
            }
        }
    }

    public virtual void OnDeath(Actionable killer)
    {
        Game.RemoveEntity(this);
        IsLive = false;
    }

    public virtual int ApplyDamage(Actionable user, int value)
    {
        if (IsDead) return 0;
        // TankMult scales the raw value before defence. For example, value 50, TankMult 20 and
        // Defence 20 give 60, then Formula.Damage gives 50.
        var actValue = value * (100 + TankMult) / 100;
        var origin = Formula.Damage(actValue, Defence - (user?.DefenceIgnore ?? 0));
        var shields = FindAllState<ShieldState>();
        // Damage is at least 1 and at most Hp plus shields, unless value is 0, which deals
        // nothing.
        var calc = Mathf.Clamp(origin, 1, Hp + Shield);
        if (value == 0)
        {
            calc = 0;
        }

        if (FindState<DeathlessState>() != null)
        {
            // DeathlessState caps the damage so that Hp plus shields stays at 1.
            if (calc >= Hp + Shield) calc = Hp + Shield - 1;
        }

        if (user != null)
        {
            user.Dealing += calc;
        }
        // 실제 체력에 까지 들어간 것만
        Hp -= calc - Mathf.Min(calc, Shield);
        Game.AddEvent(new HpEvent(Name, Game.Frame, -calc));
        var beenUsed = calc;
        // Shields are drained in state order until the absorbed amount is used up.
        foreach (var shield in shields)
        {
            var used = Mathf.Min(shield.Shield, beenUsed);
            shield.Shield -= used;
            beenUsed -= used;
        }
        // Iterates a copy so OnAttacked handlers may change the state list.
        foreach (var state in new List<State>(States)) state.OnAttacked(user, this);

        if (Hp <= 0)
        {
            Death(user);
            return calc;
        }

        return calc;
    }

    public virtual int VampHP(int damage, int effectVamp)
    {
        // Heals Vamp + effectVamp percent of the damage, capped at the missing Hp. For example,
        // damage 40 at 25 percent heals 10.
        int heal = Mathf.Clamp(damage * (Vamp + effectVamp) / 100, 0, MaxHp - Hp);

        // A negative heal is only possible when Hp exceeds MaxHp, because the clamp's upper bound
        // then drops below 0.
        if (heal < 0)
        {
            Debug.LogWarning($"heal < 0, MaxHp: {MaxHp}, Hp: {Hp}, effectVamp: {effectVamp}, name: {ID}");
        }
        Hp += heal;
        Game.AddEvent(new HpEvent(Name, Game.Frame, heal));
        return heal;
    }
}
