/*
 * Queues an EffectEvent on the target that names the visual effect and carries its Time, the
 * caster's name and position, and the Offset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "View", menuName = "ViewConfig/ViewEffect")]
public class ViewEffect : ActionEffect
{
    public string Name;
    public Vector2Int Offset;
    public int Time;
    public override void Apply(ActionTarget user, ActionTarget target)
    {
        var game = user.Target.Game;
        game.AddEvent(new EffectEvent(target.Target.Name, game.Frame, Name, Time, user.Target.Name, user.Target.Position, Offset));
    }
}
