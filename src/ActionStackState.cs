/*
 * A permanent state that never ends and counts how many separate times its entity enters one named
 * action, raising a StackEvent for each new count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionStackState : State
{
    string Action;
    public int Stack;
    ActionState Last;

    public override bool IsEnd => false;
    public override bool IsPermanent => true;

    public ActionStackState(string action)
    {
        Action = action;
    }

    public override void Run(Targetable c)
    {
        var state = c.FindState<ActionState>();
        if (state?.PlayerName != Action) return;
        // Last holds the ActionState already counted, so one action instance that stays active
        // over many frames adds only one to Stack.
        if (Last == state) return;
        c.Game.AddEvent(new StackEvent(c.Name, c.Game.Frame));
        Stack++;
        Last = state;
    }
}
