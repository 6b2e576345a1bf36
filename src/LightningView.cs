/*
 * Shows a beam from its spawn point to a champion. Init looks up that champion's view, and each
 * Update turns the beam toward it and scales the beam by the distance. If no target view is found,
 * only the base depth sorting runs.
 */
using UnityEngine;
using System;

public class LightningView : EntityView {
    private Transform Target;
    public float Width;


    public override void Init(GameView view, Entity e) {
        base.Init(view, e);
        var lightning = e as Lightning;
        view.Subscribe<SpawnEvent>(e.Name, OnSpawn);

        var targetObj = view.GetChampionView(lightning.Target.Name);
        if (!targetObj) {
            return;
        }

        Target = targetObj.transform;
    }

    protected override void Update() {
        base.Update();

        if (!Target) {
            return;
        }

        Rotate(transform.position, Target.position);
        // Width is the distance at which the scale is 1; a target 6 units away with Width 2 gives
        // scale 3.
        var rate = Vector2.Distance(transform.position, Target.position) / Width;
        transform.localScale = new Vector3(rate, rate, rate);
    }

    private void OnSpawn(SpawnEvent e) {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y, 0);
    }

    private void Rotate(Vector3 from, Vector3 to) {
        var dir = to - from;

        var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (angle < -90 || angle > 90) {
            var sprite = GetComponent<SpriteRenderer>();
            if (sprite) {
                sprite.flipY = true;
            }

            foreach (var child in this.transform) {
                var childSprite = ((Transform) child).GetComponent<SpriteRenderer>();
                if (childSprite) {
                    childSprite.flipY = true;
                }
            }
        }

        var rot = Quaternion.AngleAxis(angle, Vector3.forward);
        // The 360-degree limit exceeds any possible gap, so the beam snaps to face the target
        // every frame.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 360);
    }
}
