/*
 * Base for targetable units that own a list of action players, built from action definitions at
 * construction, and report which of them can be used right now. Usability depends on the unit's
 * states, which can block acting or moving, and on its link state for ultimate actions. Each
 * instance creates an Agent over itself, and the Linked reference chains actors together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Actionable : Targetable
{
    public List<ActionPlayer> Actions;
    protected readonly Agent Agent;

    public Actionable Linked;

    /// <summary>
    /// A fresh list is built on every read. It is empty when any state blocks acting. Ultimates are
    /// skipped while LinkState is NotUltLink, and the action named "Move" is skipped while any
    /// state blocks movement.
    /// </summary>
    public virtual List<ActionPlayer> ValidActions
    {
        get
        {
            if (!CanAct) return new List<ActionPlayer>();
            List<ActionPlayer> res = new List<ActionPlayer>();
            foreach (ActionPlayer act in Actions)
            {
                if (act.CanUse)
                {
                    if (act.Action.IsUlt && LinkState == LinkType.NotUltLink) continue;
                    if (!CanMove && act.Action.Name == "Move") continue;
                    res.Add(act);
                }
            }
            return res;
        }
    }
    public LinkType LinkState { get; protected set; }


    /// <summary>
    /// True only when no state in States has BlockAct set, so an empty States list yields true;
    /// CanMove follows the same rule with BlockMove.
    /// </summary>
    public bool CanAct
    {
        get
        {
            foreach (State s in States)
            {
                if (s.BlockAct) return false;
            }
            return true;
        }
    }

    public bool CanMove
    {
        get
        {
            foreach (State s in States)
            {
                if (s.BlockMove) return false;
            }
            return true;
        }
    }

    public Actionable(Game game, List<ActionBase> actions, TeamType team, PatchData patch) : base(game, team)
    {
        Agent = new Agent(this);
        Actions = new List<ActionPlayer>();
        foreach (ActionBase action in actions)
        {
            Actions.Add(action.GetActionPlayer(game, this, patch));
        }
    }

    /// <summary>
    /// Extra actions are appended after the base ones, so Actions always lists base actions first.
    /// </summary>
    public Actionable(Game game, List<ActionBase> actions, List<ActionBase> extraActions, TeamType team, PatchData patch) : this(game, actions, team, patch)
    {
        foreach (ActionBase action in extraActions)
        {
            Actions.Add(action.GetActionPlayer(game, this, patch));
        }
    }

    /// <summary>
    /// Follows Linked recursively and returns the last actor in the chain, the actor itself when it
    /// has no link, and null for null input.
    /// </summary>
    public Actionable GetLinkEnd(Actionable actor)
    {
        if (actor == null) return null;
        if (actor.Linked == null) return actor;
        return GetLinkEnd(actor.Linked);
    }
}
