/*
 * Moves this view to the entity's spawn position when that entity's SpawnEvent arrives.
 */
using UnityEngine;

public class FireballView : EntityView
{
    public override void Init(GameView view, Entity e)
    {
        base.Init(view, e);
        view.Subscribe<SpawnEvent>(e.Name, OnSpawn);
    }

    private void OnSpawn(SpawnEvent e)
    {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y);
    }
}
