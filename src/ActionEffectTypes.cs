/*
 * Enums for how an action effect picks targets, ranks candidates and shapes its area, and option
 * interfaces for on-hit follow-up effects and range shape and size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ActionTargetType
{
    Self,
    Ally,
    AllyWithSelf,
    Enemy,
    Pos
}

public enum ActionTargetPolicy
{
    Nearest,
    Attacked,
    UsedHP,
    UsedHPAround,
    Random,
    LiveLong,
    MinHP,
    HPRank,
    AttackRank,
    Farthest,
    MaxHP,
    MinTank
}

public enum ActionRangeType
{
    Nearest,
    /// <summary>
    /// Self shares value 0 with Nearest, so the two compare equal and cannot be told apart at run
    /// time.
    /// </summary>
    Self = Nearest,
    Range,
    Random,
    Line,
    HalfCircle
}

public enum RangeShape
{
    Circle,
    Square
}

public enum LinkType
{
    None,
    NotUltLink,
    UltLink
}

public interface IOnHit : IActionEffectOption
{
    List<ActionEffect> GetOnHitEffect();
}

public interface IRange : IActionEffectOption
{
    RangeShape GetRangeShape();
    int GetEffectRange();
}
