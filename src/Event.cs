/*
 * Defines the event records the simulation emits, each naming the entity it concerns by int id and
 * the frame it happened on. EffectField, for instance, builds a FlagEvent and passes it to
 * Game.AddEvent. The classes hold data only: public fields filled by their constructors, with no
 * checks or behavior. All but two derive straight from EntityEvent. TargetEffectEvent and
 * DirEffectEvent extend EffectEvent instead and forward part of their arguments to its
 * constructors.
 */
using System.Collections.Generic;
using UnityEngine;

// Event
public class EntityEvent {
    /// <summary>
    /// Entity is an entity's int Name, as EffectField passes its own Name; Frame is the game frame
    /// of the event.
    /// </summary>
    public int Entity, Frame;

    public EntityEvent(int entity, int frame)
    {
        Entity = entity;
        Frame = frame;
    }
}

public class StopEvent : EntityEvent {
    public StopEvent(int entity, int frame): base(entity, frame) { }
}

public class HitEvent : EntityEvent {
    public int Time;
    public Vector2Int From;
    public HitEvent(int entity, int frame, int time, Vector2Int from): base(entity, frame) {
        Time = time;
        From = from;
    }
}

public class HealedEvent : EntityEvent {
    public string Type;
    public HealedEvent(int entity, int frame, string type): base(entity, frame) {
        Type = type;
    }
}

public class TargetEffectEvent : EffectEvent {
    public int Target;
    /// <summary>
    /// Passes fixed -1 and Vector2Int.zero for two base arguments, so only entity, frame, type,
    /// time and offset vary by caller; Target holds the target entity's id.
    /// </summary>
    public TargetEffectEvent(int entity, int frame, string type, int time, int target, Vector2Int offset): base(entity, frame, type, time, -1, Vector2Int.zero, offset) {
        Target = target;
    }
}

public class EffectEndEvent : EntityEvent
{
    public string Type;
    public EffectEndEvent(int entity, int frame, string type)
        : base(entity, frame)
    {
        Type = type;
    }
}

public class DirEffectEvent : EffectEvent
{
    public Vector2 Goal;
    /// <summary>
    /// Calls a shorter EffectEvent constructor than TargetEffectEvent and passes casted as its
    /// fifth argument.
    /// </summary>
    public DirEffectEvent(int entity, int frame, string type, int time, Vector2Int casted, Vector2Int goal)
        : base(entity, frame, type, time, casted)
    {
        // Goal is a Vector2 while goal is a Vector2Int, so the grid coordinate is widened to
        // floats on assignment.
        Goal = goal;
    }
}

public class KillLogEvent : EntityEvent
{
    public TeamType KillerTeam;
    public string KillerChamp, KillerName, KilledChamp, KilledName;
    /// <summary>
    /// Killer and victim are each stored as a champion string and a name string, but only the
    /// killer's team is kept.
    /// </summary>
    public KillLogEvent(int entity, int frame, TeamType killerTeam, string killerChamp, string killerName, string killedChamp, string killedName) : base(entity, frame)
    {
        KillerTeam = killerTeam;
        KillerChamp = killerChamp;
        KillerName = killerName;
        KilledChamp = killedChamp;
        KilledName = killedName;
    }
}

public class KillEvent : EntityEvent
{
    public TeamType Team;
    public KillEvent(int entity, int frame, TeamType team) : base(entity, frame)
    {
        Team = team;
    }
}
public class AssistEvent : EntityEvent
{
    public TeamType Team;
    public AssistEvent(int entity, int frame, TeamType team) : base(entity, frame)
    {
        Team = team;
    }
}

public class MatchStatEvent : EntityEvent
{
    public int ID;
    public MatchStat Stat;
    public MatchStatEvent(int entity, int frame, int id, MatchStat stat) : base(entity, frame)
    {
        ID = id;
        Stat = stat;
    }
}

public class SpawnEvent : EntityEvent
{
    public Vector2Int Position;
    public SpawnEvent(int entity, int frame, Vector2Int position) : base(entity, frame)
    {
        Position = position;
    }
}

public class AddShieldEvent : EntityEvent
{
    public int Value;
    public AddShieldEvent(int entity, int frame, int value) : base(entity, frame)
    {
        Value = value;
    }
}

public class RemoveShieldEvent : EntityEvent
{
    public int Value;
    public RemoveShieldEvent(int entity, int frame, int value) : base(entity, frame)
    {
        Value = value;
    }
}

public class FlagEvent : EntityEvent
{
    public string Flag;
    public bool Value;
    /// <summary>
    /// EffectField raises this with flag "End" and value true on its last active frame, when a
    /// trailing wait follows.
    /// </summary>
    public FlagEvent(int entity, int frame, string flag, bool value) : base(entity, frame)
    {
        Flag = flag;
        Value = value;
    }
}

public class TriggerEvent : EntityEvent
{
    public string Trigger, Audio;
    public TriggerEvent(int entity, int frame, string trigger, string audio) : base(entity, frame)
    {
        Trigger = trigger;
        Audio = audio;
    }
}

public class BuffStateEvent: EntityEvent
{
    public StatBuff Buff;
    public List<string> TimeEffects;
    public bool CanAct;
    /// <summary>
    /// timeEffects is kept as the caller's own list, not a copy, so later changes to that list show
    /// through this event.
    /// </summary>
    public BuffStateEvent(int entity, int frame, bool canAct, StatBuff buff, List<string> timeEffects) : base(entity, frame)
    {
        CanAct = canAct;
        Buff = buff;
        TimeEffects = timeEffects;
    }
}

public class StartBuffEvent : EntityEvent
{
    public string Name;
    public StartBuffEvent(int entity, int frame, string name) : base(entity, frame)
    {
        Name = name;
    }
}

public class RandomStateEvent: EntityEvent
{
    public string Name;
    public int Type, Count, Caster;
    /// <summary>
    /// The constructor takes caster second, before name, while the fields declare Caster last; keep
    /// argument order in mind when building one.
    /// </summary>
    public RandomStateEvent(int entity, int frame, int caster, string name, int type, int count) : base(entity, frame)
    {
        Name = name;
        Type = type;
        Count = count;
        Caster = caster;
    }
}

public class EndBuffEvent : EntityEvent
{
    public string Name;
    public EndBuffEvent(int entity, int frame, string name) : base(entity, frame)
    {
        Name = name;
    }
}

public class ChangeMaxHpEvent : EntityEvent
{
    public int MaxHp, Hp, Shield, Poison;
    /// <summary>
    /// Carries the current Hp, Shield and Poison along with the new MaxHp, so one record gives all
    /// four values together.
    /// </summary>
    public ChangeMaxHpEvent(int entity, int frame, int maxHp, int hp, int shield, int poison) : base(entity, frame)
    {
        MaxHp = maxHp;
        Hp = hp;
        Shield = shield;
        Poison = poison;
    }
}

public class SetActiveEvent : EntityEvent {
    public bool Active;
    public SetActiveEvent(int entity, int frame, bool active) : base(entity, frame)
    {
        Active = active;
    }
}

public class BleedCountEvent : EntityEvent {
    public int Count;
    public BleedCountEvent(int entity, int frame, int count) : base(entity, frame)
    {
        Count = count;
    }
}

public class AddPoisonEvent : EntityEvent {
    public int Value;
    public AddPoisonEvent(int entity, int frame, int value) : base(entity, frame)
    {
        Value = value;
    }
}

public class PoisonDamageEvent : EntityEvent {
    public int Damage;
    public PoisonDamageEvent(int entity, int frame, int damage) : base(entity, frame)
    {
        Damage = damage;
    }
}

public class SfxEvent: EntityEvent {
    public string Name;
    public SfxEvent(int entity, int frame, string name): base(entity, frame) {
        Name = name;
    }
}

public class CancelEvent : EntityEvent
{
    public string Name;
    public CancelEvent(int entity, int frame, string name) : base(entity, frame)
    {
        Name = name;
    }
}

public class EndEvent : EntityEvent
{
    public string Name;
    public EndEvent(int entity, int frame, string name) : base(entity, frame)
    {
        Name = name;
    }
}

public class UltApplyEvent : EntityEvent {
    public UltApplyEvent(int entity, int frame) : base(entity, frame) { }
}
