/*
 * Action asset holding its effects, timing and use conditions, plus the runtime ActionPlayer that
 * uses it. The player tracks the frame of last use and a use count, and derives its ready frame
 * from the scaled end frame and delay. It also picks a random frame, set by the caster's strategy,
 * before which an ultimate is held back. Apply records an event, pushes an ActionState onto the
 * user and runs the action's conditions. CanUseTo gates use by the ultimate rules and by each
 * non-ignorable effect.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Action", menuName = "Config/Action")]
public class Action : ActionBase {
    public List<ActionEffect> Effects;
    public int EndFrame;
    public int Delay;
    public string Audio;
    public bool IsUlt;
    public bool CheckMove;
    public bool ToAlly;
    public ActionTargetPolicy AllyPolicy;

    public SideType Side;
    public List<UseCondition> Conditions;

    public override ActionPlayer GetActionPlayer(Game game, Actionable caster, PatchData patch) {
        return new ActionPlayer(this, game, caster, patch);
    }
}

public class ActionPlayer {
    protected readonly Game Game;

    /// <summary>
    /// Get-only and virtual so that ActionSwitchPlayer can hand out a different action on each use.
    /// </summary>
    public virtual Action Action { get; }
    public string Name => this.Action.Name;
    public List<ActionEffect> Effects { get { return this.Action.Effects; } }

    public bool Has<T>() where T : ActionEffect {
        return Get<T>() != null;
    }

    public bool HasOption<T>() where T : class, IActionEffectOption {
        return GetByOption<T>() != null;
    }

    /// <summary>
    /// Get and GetByOption return the first effect matching T in list order, or null.
    /// </summary>
    public T Get<T>() where T : ActionEffect {
        foreach (var effect in this.Effects) {
            if (effect is T result) {
                return result;
            }
        }

        return null;
    }

    public T GetByOption<T>() where T : class, IActionEffectOption {
        foreach (var effect in this.Effects) {
            if (effect is T result) {
                return result;
            }
        }

        return null;
    }

    protected Actionable Caster;

    /// <summary>
    /// An action named BaseAttack scales with attack speed; every other name uses skill speed.
    /// </summary>
    public int Speed {
        get {
            if (this.Action.Name == "BaseAttack") {
                return this.Caster.AttackSpeed;
            } else {
                return this.Caster.SkillSpeed;
            }
        }
    }
    protected int UseCount = 0;
    protected int LastUse = 0;
    private int UltWait = 0;

    /// <summary>
    /// Ready frame: last use plus the scaled end frame and the scaled delay. LastUse starts at 0,
    /// so the first use waits those two spans from frame 0.
    /// </summary>
    public int UsableFrame { get { return this.LastUse + Formula.ApplySpeed(this.Action.EndFrame, this.Speed) + Formula.ApplySpeed(this.Delay, this.Speed); } }

    /// <summary>
    /// Patch data adjusts the delay by action name: BaseAttack adds the patch attack value and
    /// Skill adds the skill cooldown value.
    /// </summary>
    public int Delay {
        get {
            if (this.Action.Name == "BaseAttack") {
                return this.Action.Delay + Patch.AttackSpeed;
            } else if (this.Action.Name == "Skill") {
                return this.Action.Delay + Patch.SkillCool;
            } else {
                return this.Action.Delay;
            }
        }
    }

    protected readonly PatchData Patch;

    public ActionPlayer(Action action, Game game, Actionable caster, PatchData patch) {
        this.Action = action;
        this.Game = game;
        this.Caster = caster;
        this.Patch = patch;
        this.SetUltWait();
    }

    public void SetUltWait() {
        var strategy = this.Game.GetStrategy(this.Caster);
        this.SetUltWait(strategy.Timing);
    }

    /// <summary>
    /// Picks the ultimate hold frame from the game length. With a length of 1200 frames, None draws
    /// from 400 to 600, Early from 200 to 300 and Late from 700 to 800. Other timings keep the
    /// previous value.
    /// </summary>
    private void SetUltWait(StrategyUltTiming timing) {
        var gameLength = this.Game.Config.Setting.GameLength;
        switch (timing) {
            case StrategyUltTiming.None:
                this.UltWait = this.Game.Random.Range(gameLength / 3, gameLength / 2);
                break;
            case StrategyUltTiming.Early:
                this.UltWait = this.Game.Random.Range(gameLength / 6, gameLength / 4);
                break;
            case StrategyUltTiming.Late:
                this.UltWait = this.Game.Random.Range(gameLength * 7 / 12, gameLength * 2 / 3);
                break;
        }
    }

    public bool CanUse { get { return this.Game.Frame >= this.UsableFrame; } }

    public virtual void Apply(Targetable user, ActionTarget target) {
        this.Game.AddEvent(new ActionEvent(user.Name, this.Game.Frame, Formula.ApplySpeed(this.Action.EndFrame, this.Speed), Formula.ApplySpeed(this.Delay, this.Speed), this.Action.Name, this.Action.Audio, target.Target != null ? target.Target.Position : target.Position));

        user.AddState(new ActionState(this.Game, this, user, target, this.Speed));

        // Any team other than Blue writes RedLastUlt.
        if (this.Action.IsUlt) {
            if (user.Team == TeamType.Blue) {
                this.Game.BlueLastUlt = this.Game.Frame;
            } else {
                this.Game.RedLastUlt = this.Game.Frame;
            }
        }

        // Updating LastUse restarts the UsableFrame countdown; UseCount also blocks a second
        // ultimate in CanUseTo.
        this.LastUse = this.Game.Frame;
        this.UseCount++;

        foreach (var condition in this.Action.Conditions) {
            condition.Apply(user, target);
        }
    }

    /// <summary>
    /// True while the ultimate should be held. Only champions with no link state wait for UltWait.
    /// Same also releases the hold when the last ultimate was within one second, and Separate also
    /// holds for three seconds after it. At 30 frames per second, Separate blocks until frame
    /// lastUlt + 90. Any other combo value returns false.
    /// </summary>
    public bool IsUltWaiting(ActionTarget user) {
        bool ultWait;
        if (user.Target is Champion champion && champion.LinkState == LinkType.None) {
            ultWait = this.Game.Frame < this.UltWait;
        } else {
            ultWait = false;
        }

        var strategy = this.Game.GetStrategy(user.Target);
        if (strategy.Combo == StrategyUltCombo.None) {
            return ultWait;
        }

        var lastUlt = this.Game.GetLastUlt(user.Target);
        if (strategy.Combo == StrategyUltCombo.Same) {
            return ultWait && (this.Game.Frame - lastUlt) > this.Game.Config.Setting.FramePerSecond;
        }

        if (strategy.Combo == StrategyUltCombo.Separate) {
            return ultWait || (this.Game.Frame - lastUlt) < this.Game.Config.Setting.FramePerSecond * 3;
        }

        return false;
    }

    /// <summary>
    /// Ultimates are refused while held and after their first use; after that, every effect not
    /// marked CanIgnore must accept the target.
    /// </summary>
    public bool CanUseTo(ActionTarget user, ActionTarget target) {
        if (this.Action.IsUlt) {
            if (this.IsUltWaiting(user)) {
                return false;
            }

            if (this.UseCount > 0) {
                return false;
            }
        }

        foreach (var effect in this.Effects) {
            if (effect.CanIgnore) {
                continue;
            }

            if (!effect.CanUseTo(user, target)) {
                return false;
            }
        }

        return true;
    }

    public virtual void OnEnd() {

    }
}
