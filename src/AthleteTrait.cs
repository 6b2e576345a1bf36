/*
 * Defines numbered athlete properties that change attack, defence or condition from the match
 * state carried in PropertyCheckData: score difference, kill count, elapsed frames, last set or
 * the change flag. Two classes instead replace the breaker used to pick enemy targets. Each class
 * overrides only the members it needs, and the base class's defaults apply to the rest. Several
 * getters check IsApplyed themselves, so they return 0 outside their condition even when a caller
 * does not check first.
 */
using System;
using UnityEngine;
using Random = System.Random;

/// <summary> チームメンタル </summary>
[Serializable]
public class AthleteHeroMindProperty : AthleteProperty
{
    public override int ID => 14;
    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame && data.BlueScore != data.RedScore;
    /// <summary>
    /// The team that is ahead gets -10 and the team that is behind gets +10, with 0 on a tie. For
    /// example, Blue leading 2-1 gives Blue -10 and Red +10.
    /// </summary>
    public override int GetAttack(PropertyCheckData data) => data.Team == TeamType.Blue && data.BlueScore > data.RedScore || data.Team == TeamType.Red && data.BlueScore < data.RedScore ? -10 : data.Team == TeamType.Blue && data.BlueScore < data.RedScore || data.Team == TeamType.Red && data.BlueScore > data.RedScore ? 10 : 0;

    public override int GetDefence(PropertyCheckData data) => data.Team == TeamType.Blue && data.BlueScore > data.RedScore || data.Team == TeamType.Red && data.BlueScore < data.RedScore ? -10 : data.Team == TeamType.Blue && data.BlueScore < data.RedScore || data.Team == TeamType.Red && data.BlueScore > data.RedScore ? 10 : 0;
}

/// <summary> チームメンタル </summary>
[Serializable]
public class AthleteWeakMindProperty : AthleteProperty
{
    public override int ID => 15;
    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame && data.BlueScore != data.RedScore;
    /// <summary>
    /// This mirrors the class above: the leading side gets +10 and the trailing side gets -10. For
    /// example, Red leading 0-2 gives Red +10 and Blue -10.
    /// </summary>
    public override int GetAttack(PropertyCheckData data) => data.Team == TeamType.Blue && data.BlueScore > data.RedScore || data.Team == TeamType.Red && data.BlueScore < data.RedScore ? 10 : data.Team == TeamType.Blue && data.BlueScore < data.RedScore || data.Team == TeamType.Red && data.BlueScore > data.RedScore ? -10 : 0;
    public override int GetDefence(PropertyCheckData data) => data.Team == TeamType.Blue && data.BlueScore > data.RedScore || data.Team == TeamType.Red && data.BlueScore < data.RedScore ? 10 : data.Team == TeamType.Blue && data.BlueScore < data.RedScore || data.Team == TeamType.Red && data.BlueScore > data.RedScore ? -10 : 0;
}

/// <summary> セーブプレイヤー </summary>
[Serializable]
public class AthleteSaveProperty : AthleteProperty
{
    public override int ID => 16;

    /// <summary>
    /// Because this is always true, the -10 below takes effect whenever IsChange is false, in or
    /// out of a game.
    /// </summary>
    public override bool IsApplyed(PropertyCheckData data) => true;
    public override int GetAttack(PropertyCheckData data) => data.IsChange ? 10 : -10;
    public override int GetDefence(PropertyCheckData data) => data.IsChange ? 10 : -10;
}

/// <summary> ブラッドスメル </summary>
[Serializable]
public class AthleteBloodSmellProperty : AthleteProperty
{
    public override int ID => 17;

    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame && data.Kill > 0;
    /// <summary>
    /// Attack rises 2 per kill and is capped at 20, so 3 kills give 6 and 12 kills give 20. Defence
    /// is not overridden here.
    /// </summary>
    public override int GetAttack(PropertyCheckData data) => Mathf.Min(20, data.Kill * 2);
}

/// <summary> ヒーラー </summary>
[Serializable]
public class AthleteHealerProperty : AthleteProperty
{
    /// <summary>
    /// Only the ID is overridden, so every modifier comes from the base class defaults.
    /// </summary>
    public override int ID => 18;
}

/// <summary> ファースト </summary>
[Serializable]
public class AthleteFirstProperty : AthleteProperty
{
    public override int ID => 19;

    /// <summary>
    /// This holds only in a game before either side has scored.
    /// </summary>
    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame && data.BlueScore + data.RedScore == 0;
    public override int GetAttack(PropertyCheckData data) => IsApplyed(data) ? 10 : 0;
    public override int GetDefence(PropertyCheckData data) => IsApplyed(data) ? 10 : 0;
}

/// <summary> チーム行動特性 </summary>
[Serializable]
public class AthleteTogetherProperty : AthleteTargetProperty
{
    public override int ID => 20;

    /// <summary>
    /// The enemy breaker is built with the Attacked policy and the random source, and the 9999
    /// argument is passed as given.
    /// </summary>
    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd) => new ActionTargetBreaker(ActionTargetPolicy.Attacked, rnd, 9999);
}

/// <summary> 行動特性(撹乱) </summary>
[Serializable]
public class AthleteDistractionProperty : AthleteTargetProperty
{
    public override int ID => 21;
    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd) => new ActionTargetDistractionBreaker(rnd);
}

/// <summary> ムードメーカー </summary>
[Serializable]
public class AthleteMoodmakerProperty : AthleteProperty
{
    public override int ID => 22;

    /// <summary>
    /// The value is a constant 20 whatever the data holds.
    /// </summary>
    public override int GetConditionEffect(PropertyCheckData data) => 20;
}

/// <summary> ウェイト </summary>
[Serializable]
public class AthleteWaitProperty : AthleteProperty
{
    public override int ID => 23;
    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame;
    /// <summary>
    /// The value starts at -10 and gains 1 for every two seconds' worth of frames, using integer
    /// division, with no upper cap. At 60 frames per second the divisor is 120, so frame 600 gives
    /// -5, frame 1200 gives 0 and frame 2400 gives +10.
    /// </summary>
    public override int GetAttack(PropertyCheckData data) => IsApplyed(data) ? -10 + data.Frame / (Store.Global.Config.Game.Setting.FramePerSecond * 2) : 0;
    public override int GetDefence(PropertyCheckData data) => IsApplyed(data) ? -10 + data.Frame / (Store.Global.Config.Game.Setting.FramePerSecond * 2) : 0;
}

/// <summary> ドラゴン </summary>
[Serializable]
public class AthleteDragonProperty : AthleteProperty
{
    public override int ID => 24;
    public override bool IsApplyed(PropertyCheckData data) => data.IsInGame;
    /// <summary>
    /// This is the reverse of the wait property: it starts at +10 and loses 1 per two seconds of
    /// frames, with no floor. At 60 frames per second, frame 1200 gives 0 and frame 2400 gives -10.
    /// </summary>
    public override int GetAttack(PropertyCheckData data) => IsApplyed(data) ? 10 - data.Frame / (Store.Global.Config.Game.Setting.FramePerSecond * 2) : 0;
    public override int GetDefence(PropertyCheckData data) => IsApplyed(data) ? 10 - data.Frame / (Store.Global.Config.Game.Setting.FramePerSecond * 2) : 0;
}

/// <summary> クラッチ </summary>
[Serializable]
public class AthleteClutchProperty : AthleteProperty
{
    public override int ID => 25;
    /// <summary>
    /// It depends only on IsLastSet and does not check IsInGame.
    /// </summary>
    public override bool IsApplyed(PropertyCheckData data) => data.IsLastSet;
    public override int GetAttack(PropertyCheckData data) => IsApplyed(data) ? 20 : 0;
    public override int GetDefence(PropertyCheckData data) => IsApplyed(data) ? 20 : 0;
}

/// <summary> キルヒール </summary>
[Serializable]
public class AthleteKillHealProperty : AthleteProperty
{
    public override int ID => 26;
}
