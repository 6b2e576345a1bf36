/*
 * Allows an action when the user can act, when it has any crowd-control state, or when its
 * ActionState player name is listed in CanUseWith.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "ActionCondition", menuName = "Condition/ActionCondition")]
public class ActionCondition : UseCondition
{
    public List<string> CanUseWith;

    public override bool CanUseTo(Actionable user, Targetable target)
    {
        var player = user.FindState<ActionState>();
        if (user.CanAct) return true;
        if (user.HasState<State>(s => (s as ICCState)?.IsCC ?? false)) return true;
        // A user with no ActionState passes null here, which matches only if the list holds a null
        // entry.
        return CanUseWith.Contains(player?.PlayerName);
    }
}
