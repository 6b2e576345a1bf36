/*
 * Adds an OgreState to the target, passing the game, AddValue and the effect name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Ogre", menuName = "AddStatConfig/OgreEffect")]
public class OgreEffect : ActionEffect
{
    public int AddValue;
    public string Effect;
    public override void Apply(ActionTarget user, ActionTarget Target)
    {

        Target.Target.AddState(new OgreState(user.Target.Game, AddValue, Effect));
    }
}
