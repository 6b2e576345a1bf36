/*
 * Cycles through a list of actions, running a different one on each use.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName="ActionSwitch", menuName="Config/ActionSwitch")]
public class ActionSwitch : ActionBase {
    public List<Action> Actions;

    public override ActionPlayer GetActionPlayer(Game game, Actionable caster, PatchData patch) {
        return new ActionSwitchPlayer(this.Actions, game, caster, patch);
    }
}

public class ActionSwitchPlayer : ActionPlayer {
    private List<Action> Actions;
    private int ActionIndex = 0;

    public override Action Action {
        get {
            if (this.Actions == null) {
                return null;
            }

            return this.Actions[this.ActionIndex];
        }
    }

    public ActionSwitchPlayer(List<Action> actions, Game game, Actionable caster, PatchData patch)
     : base(null, game, caster, patch) {
        this.Actions = actions;
    }

    public override void Apply(Targetable user, ActionTarget target) {
        this.Game.AddEvent(new ActionEvent(user.Name, this.Game.Frame, Formula.ApplySpeed(this.Action.EndFrame, this.Speed), Formula.ApplySpeed(this.Action.Delay, this.Speed), this.Action.Name, this.Action.Audio, target.Target != null ? target.Target.Position : target.Position));

        // The state gets a plain ActionPlayer for the current action, so it runs that single
        // action rather than the switch.
        user.AddState(new ActionState(this.Game, new ActionPlayer(this.Action, this.Game, this.Caster, this.Patch), user, target, this.Speed));
        // Advances and wraps around: with three actions, index 2 goes back to 0.
        this.ActionIndex = (this.ActionIndex + 1) % this.Actions.Count;

        this.LastUse = this.Game.Frame;
        this.UseCount++;
    }
}
