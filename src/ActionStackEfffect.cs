/*
 * Config asset effect that adds a new ActionStackState, built from the Action string, to the
 * target entity on each apply.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ActionStack", menuName = "AddStatConfig/ActionStackEffect")]
public class ActionStackEfffect : ActionEffect
{
    public string Action;

    public override void Apply(ActionTarget user, ActionTarget Target)
    {
        Target.Target.AddState(new ActionStackState(Action));
    }

}
