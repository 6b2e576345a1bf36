/*
 * Base action asset; subclasses build the ActionPlayer that runs it.
 */
using UnityEngine;

public abstract class ActionBase : ScriptableObject {
    public string Name;

    public abstract ActionPlayer GetActionPlayer(Game game, Actionable caster, PatchData patch);
}
