/*
 * Two timed summoned entities, each advanced by Game calling Run once per frame. RandomRunner
 * waits out a delay, then fires a fixed list of effects on a period for a set count. Sprit
 * repeatedly searches for valid targets and applies one effect to them after a wind-up. Both
 * announce their end with a DeathEvent, linger about 20 frames, then remove themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomRunner:Entity
{
    public string RealID;
    public override string ID => RealID;
    int Period;
    int Delay;
    int SpawnFrame;
    Targetable Attacker;
    int RemainCount;
    int After;
    List<ActionEffect> Acts;
    bool WithCaster;
    /// <summary>
    /// SpawnFrame comes from the caster's game clock, so Delay and Period count from construction.
    /// A count of zero ends the runner as soon as the delay passes.
    /// </summary>
    public RandomRunner(string realID, int count, Targetable attacker, bool withCaster, int delay, int period, Vector2Int position, List<ActionEffect> acts) : base(attacker.Game)
    {
        Attacker = attacker;
        RemainCount = count;
        Acts = acts;
        RealID = realID;
        Delay = delay;
        Period = period;
        Position = position;
        WithCaster = withCaster;
        SpawnFrame = Attacker.Game.Frame;
    }
    public override void Run()
    {
        // After stays zero while the runner is active. Once death is announced, it counts frames,
        // and removal happens when it reaches 20.
        if (After > 0 && Game.Frame >= SpawnFrame + Delay)
        {
            After++;
            if (After >= 20)
            {
                Game.RemoveEntity(this);
            }
            return;
        }
        if ((RemainCount == 0 && After == 0 && Game.Frame>=SpawnFrame+Delay)||
            (WithCaster && Attacker.IsDead))
        {
            Game.AddEvent(new DeathEvent(Name, Game.Frame));
            After++;
            return;
        }
        // With SpawnFrame 100, Delay 10, Period 5 and a count of 3, effects fire on frames 110,
        // 115 and 120. On frame 121 RemainCount is 0, so the death branch above runs instead.
        if (Game.Frame >= SpawnFrame + Delay && (Game.Frame - SpawnFrame - Delay) % Period == 0)
        {
            RemainCount--;
            foreach (var act in Acts)
            {
                // The caster is the user. Effects are centred on the caster's current position
                // when WithCaster is set, otherwise on the runner's fixed position, and no target
                // entity is given.
                act.Apply(new ActionTarget(Attacker,WithCaster? Attacker.Position:Position), new ActionTarget((Targetable)null, Vector2Int.zero));
            }
        }
    }
}

public class Sprit : Entity
{
    public string RealID;
    public override string ID => RealID;
    public int Duration;
    public int AttackSpeed;
    int UseFrame = -100;
    int DeadFrame = 9999;
    int LastUseFrame;
    int SpawnFrame;
    bool LiveWithCaster;
    string AttackAudio;
    Targetable Attacker;
    List<Targetable> UseTargets = new List<Targetable>();
    ActionEffect Act;
    public int Range => (Act as IRange).GetEffectRange();
    public Sprit(string realID, string audio, int duration, bool liveWithCaster, int attackSpeed, Vector2Int position, Targetable attacker, ActionEffect act) : base(attacker.Game)
    {
        Attacker = attacker;
        AttackAudio = audio;
        Duration = duration;
        LiveWithCaster = liveWithCaster;
        Act = act;
        Position = position;
        RealID = realID;
        AttackSpeed = attackSpeed;
        LastUseFrame = Attacker.Game.Frame;
        SpawnFrame = Attacker.Game.Frame;
    }
    public override void Run()
    {
        if (DeadFrame <= Game.Frame)
        {
            if (DeadFrame + 20 < Game.Frame)
            {
                Game.RemoveEntity(this);
            }
            return;
        }
        if ((SpawnFrame + Duration == Game.Frame) ||
            (LiveWithCaster && Attacker.IsDead))
        {//死亡条件
            Game.AddEvent(new DeathEvent(this.Name, Game.Frame));
            DeadFrame = Game.Frame;
            return;
        }
        //攻击动作 在开始后经过ApplyFrame帧产生实际攻击效果
        if (UseTargets.Count > 0 && Game.Frame == UseFrame + Act.ApplyFrame)
        {
            foreach (var target in UseTargets)
            {
                // The effect is split evenly across the gathered targets: with three targets, each
                // application gets Coef 1/3.
                Act.Apply(new ActionTarget(Attacker, Position)
                {
                    Coef = 1f / Mathf.Max(1, UseTargets.Count)
                }, new ActionTarget(target));
            }
            UseTargets.Clear();
        }
        //攻击间隔
        if (Game.Frame < LastUseFrame + AttackSpeed)
        {
            return;
        }
        //搜索攻击目标 先频率做个限制
        UseTargets = Game.GetAllLiveEntity<Targetable>(c=>!c.IsDead).Where(champ=> Act.CanUseTo(new ActionTarget(Attacker, Position), new ActionTarget(champ))).ToList();
        //产生攻击动作
        if (UseTargets.Count > 0)
        {
            Game.AddEvent(new ActionEvent(Name, Game.Frame, 0, 0, "Attack", AttackAudio, UseTargets[0].Position));
            UseFrame = Game.Frame;
            LastUseFrame = Game.Frame;
            return;
        }
    }
}
