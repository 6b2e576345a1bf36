/*
 * Defines per-entity event records for moves, teleports, hits, flashes, airborne time, effects, HP
 * changes, death, respawn, casts and targetable spawns. Each constructor passes entity and frame
 * to its base class and keeps the rest in public fields for whatever reads the event.
 */
using System;
using System.Linq;
using UnityEngine;

public class MoveEvent : EntityEvent
{
    public Vector2Int Next;
    /// <summary>
    /// IsAni is stored as given, so the same event type carries both animated and non-animated
    /// moves.
    /// </summary>
    public bool IsAni;

    public MoveEvent(int entity, int frame, Vector2Int next, bool isAni) : base(entity, frame)
    {
        Next = next;
        IsAni = isAni;
    }
}

public class TeleportEvent : EntityEvent
{
    public Vector2Int Next;

    public TeleportEvent(int entity, int frame, Vector2Int next) : base(entity, frame)
    {
        Next = next;
    }
}

public class AttackedEvent : EntityEvent
{
    public Vector2Int From;

    public AttackedEvent(int entity, int frame, Vector2Int from) : base(entity, frame)
    {
        From = from;
    }
}

public class FlashEvent : EntityEvent
{
    public UnityEngine.Color Color;
    public FlashEvent(int entity, int frame, UnityEngine.Color color) : base(entity, frame)
    {
        Color = color;
    }
}

public class AirborneEvent : EntityEvent
{
    public int Time;
    public Vector2Int From;

    public AirborneEvent(int entity, int frame, int time, Vector2Int from) : base(entity, frame)
    {
        Time = time;
        From = from;
    }
}

public class EffectEvent : EntityEvent
{
    public bool IsSeparate;
    public string Type;
    public int Time;
    public int Caster;
    public Vector2Int Casted;
    public Vector2Int SpawnOffset;
    /// <summary>
    /// Leaves Caster at 0 and SpawnOffset at zero, so only the longer constructor fills in a caster
    /// and an offset.
    /// </summary>
    public EffectEvent(int entity, int frame, string type, int time, Vector2Int casted) : base(entity, frame)
    {
        Type = type;
        Time = time;
        Casted = casted;
        SpawnOffset = Vector2Int.zero;
    }

    public EffectEvent(int entity, int frame, string type, int time, int caster, Vector2Int casted, Vector2Int spawn) : base(entity, frame)
    {
        Type = type;
        Time = time;
        Caster = caster;
        Casted = casted;
        SpawnOffset = spawn;
    }
}

public class PosEffectEvent : EffectEvent
{
    /// <summary>
    /// Goal is a float vector; the constructor's integer goal converts to it implicitly, and the
    /// base effect gets no caster or offset.
    /// </summary>
    public UnityEngine.Vector2 Goal;
    public PosEffectEvent(int entity, int frame, string type, int time, Vector2Int casted, Vector2Int goal) : base(entity, frame, type, time, casted)
    {
        Goal = goal;
    }
}

public class HpEvent : EntityEvent
{
    public int Delta;

    public HpEvent(int entity, int frame, int delta) : base(entity, frame)
    {
        Delta = delta;
    }
}

public class DeathEvent : EntityEvent
{
    public string Effect;

    /// <summary>
    /// Effect stays null when the caller gives no death effect name.
    /// </summary>
    public DeathEvent(int entity, int frame, string effect = null) : base(entity, frame)
    {
        Effect = effect;
    }
}

public class RespawnEvent : EntityEvent
{
    public Vector2Int Position;

    public RespawnEvent(int entity, int frame, Vector2Int position) : base(entity, frame)
    {
        Position = position;
    }
}

public class CastEvent : EntityEvent
{
    public int Casted;
    public Vector2Int Position;

    public CastEvent(int entity, int frame, int casted, Vector2Int position) : base(entity, frame)
    {
        Casted = casted;
        Position = position;
    }
}

public class TargetableSpawnEvent : SpawnEvent
{
    public int MaxHp;
    public EntityInfo Info;
    public bool IsChampion;
    public LinkType LinkState;

    /// <summary>
    /// Position goes to the SpawnEvent base; isChampion separates champions from other targetable
    /// spawns such as a coffin, which passes false.
    /// </summary>
    public TargetableSpawnEvent(int entity, int frame, Vector2Int position, EntityInfo info, int maxHp, bool isChampion, LinkType linkState) : base(entity, frame, position)
    {
        MaxHp = maxHp;
        Info = info;
        IsChampion = isChampion;
        LinkState = linkState;
    }
}
