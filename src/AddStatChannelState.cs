/*
 * Channels a stat buff from a caster to every entity its target type allows. The caster's own copy
 * is built with isCasting true, so it carries an empty buff and keeps the real one in AddBuff. On
 * each Run the caster's copy gives a non-casting copy with the real buff to every entity that has
 * no state of the same name yet, so each entity gets at most one copy. A copy ends at the shared
 * deadline, when the caster dies, or when the caster no longer holds a channel state with this
 * name.
 */
using UnityEngine;
using System;

public class AddStatChannelState : AddStatState
{
    private bool IsCasting;
    private Targetable Caster;
    private ActionTargetType Type;
    private StatBuff AddBuff;

    /// <summary>
    /// A receiver's copy checks the caster, not itself, so removing the caster's copy ends every
    /// receiver's copy as well.
    /// </summary>
    public override bool IsEnd { get { return Game.Frame >= StartFrame + Duration || Caster.IsDead || Caster.FindState<AddStatChannelState>(s => s.Name == Name) == null; } }
    public override bool IsCancelFromHit { get { return IsCasting; } }
    public override bool IsPermanent { get { return true; } }

    public AddStatChannelState(Game game, int duration, StatBuff buff, String name, bool isCasting, Targetable caster, ActionTargetType targetType)
        : base(game, duration, false, isCasting ? new StatBuff() : buff, name)
    {
        AddBuff = buff;
        IsCasting = isCasting;
        Caster = caster;
        Type = targetType;

    }



    public override void Run(Targetable c)
    {
        if (!IsCasting) return;
        var entities = Game.GetAllEntity<Targetable>
            (e => Type.CanTarget(Caster, e) &&
                  e.FindState<AddStatChannelState>(s => s.Name == Name) == null);
        foreach (var e in entities)
        {
            e.Interact(Caster);
            // Passes the frames left in the channel, e.g. StartFrame 100 and Duration 60 at frame
            // 130 give 30.
            AddStatChannelState state = new AddStatChannelState(Game, StartFrame + Duration - Game.Frame, AddBuff, Name, false, Caster, Type);
            e.AddState(state);
        }


    }

}
