/*
 * Base for view components that are set up with the game view and an entity; the default Init does
 * nothing.
 */
using UnityEngine;

public class EntityViewComponent : MonoBehaviour
{
	public virtual void Init(GameView view, Entity e)
	{
	}
}
