/*
 * Shows a moving entity: Init subscribes spawn, move and flag handlers under the entity's name and
 * starts its sound. Each move event starts a coroutine that slides it to the next position over
 * the view's frame interval, optionally turning it to face the travel direction.
 */
using UnityEngine;
using System;
using System.Collections;

public class ArrowView : EntityView {
    public bool IsRotate;
    public SfxInfo Audio;

    public override void Init(GameView view, Entity e) {
        base.Init(view, e);
        view.Subscribe<SpawnEvent>(e.Name, OnSpawn);
        view.Subscribe<MoveEvent>(e.Name, OnMove);
        view.Subscribe<FlagEvent>(e.Name, OnFlag);
        StartCoroutine(Audio.Play(GetComponent<AudioSource>()));
    }

    private void OnFlag(FlagEvent context) {
        var animator = GetComponent<Animator>();
        if (!animator) {
            return;
        }

        animator.SetBool(context.Flag, context.Value);
    }

    private void OnSpawn(SpawnEvent e) {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y, 0);
    }

    private void Rotate(Vector3 from, Vector3 to) {
        if (!IsRotate) {
            return;
        }

        var dir = to - from;
        
        var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Leftward angles, such as direction (-1, 0) giving 180, flip the sprite and its children
        // vertically.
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
        // A 360-degree step covers any gap between rotations, so this snaps straight to the target
        // rotation.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 360);
    }

    private void OnMove(MoveEvent e) {
        StartCoroutine(
            MoveRoutine(new Vector3(e.Next.x, e.Next.y, 0))
        );
    }

    private IEnumerator MoveRoutine(Vector3 to) {
        var sec = View.FrameSec;
        var from = transform.localPosition;
        var t = 0f;
        while (t < sec) {
            Rotate(from, to);
            // Clamping t makes the last step land exactly on the target: sec 0.5 with 0.2-second
            // frames gives fractions 0.4, 0.8, 1.0.
            t = Mathf.Min(t + Time.deltaTime, sec);
            var pos = Vector3.Lerp(from, to, t / sec);
            transform.localPosition = pos;

            yield return null;
        }
    }
}
