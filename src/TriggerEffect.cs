/*
 * Emits a TriggerEvent carrying Name and Audio. The event is attached to the caster when
 * TargetType is Self and to the target otherwise.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Trigger", menuName = "ViewConfig/TriggerEffect")]
public class TriggerEffect : ActionEffect
{
    public string Name;
    public string Audio;

    public override void Apply(ActionTarget user, ActionTarget target)
    {
        var game = user.Target.Game;
        
        if (TargetType == ActionTargetType.Self)
        {
            game.AddEvent(new TriggerEvent(user.Target.Name, game.Frame, Name, Audio));
        }
        else
        {
            game.AddEvent(new TriggerEvent(target.Target.Name, game.Frame, Name, Audio));
        }
    }
}
