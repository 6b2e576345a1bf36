/*
 * Match-flow enums for phase, ban/pick step, side, stat kind and movement, plus event structs for
 * match wins, game sets, interviews, ghost stacks and game results, and a serializable
 * per-champion stat record with kills, deaths, assists, damage dealt and taken, healing and time
 * alive.
 */
using System;
using System.Collections.Generic;

public enum MatchPhase
{
    BanPick,
    Ready,
    InMatch,
    EndMatch,
    Select,
    WaitBanPick,
    Tutorial,
    LockerRoom,
}

public enum BanPickState
{
    Ban,
    Pick
}

public struct MatchWinEvent
{
    public int MySet;
    public int EnemySet;
}

public struct MatchGameSetEvent
{
    /// <summary>
    /// The struct holds a reference to the list, so every copy of the event shares one list of game
    /// stat IDs.
    /// </summary>
    public List<int> GameStatIDs;
}

/// <summary>
/// Serializable, so Unity and .NET serializers can store one champion's line of match stats.
/// </summary>
[Serializable]
public struct MatchStat
{
    public string Champion;
    public int Kill;
    public int Death;
    public int Assist;
    public int Dealing;
    public int Tanking;
    public int Healing;
    public int LiveDuration;
}

public struct InterviewEvent
{
    public int PositiveCount;
    public int NegativeCount;
}

public struct GhostStackEvent
{
    public int Stack;
}

public enum SideType
{
    None,
    Ally,
    Enemy
}

public enum StatType
{
    Kill,
    Assist
}

public struct GameResultEvent
{
    public int MyKill;
    public int EnemyKill;
    public double MyAverStat;
    public double EnemyAverStat;
}

public struct GameWinEvent
{
    public int MyKill;
    public int EnemyKill;
    public bool IsOvertime;
    public bool IsSuddenDeath;
}

public enum MoveType
{
    Move,
    MoveAni,
    Teleport,
    Dir,
    ReverseDir,
    DirTeleport,
    MoveToPos
}
