/*
 * Shows a unit with an optional range circle. Init subscribes spawn, action and death handlers and
 * eases the range material's size in. Actions play a configured sound, turn the unit to face the
 * target and trigger attack animations. Death triggers death animations and shrinks the range back
 * to zero.
 */
using UnityEngine;
using System.Collections;

public class SpritView : EntityView {
    public Config Config;

    public Animator Action;
    public SpriteRenderer Range;

    public override void Init(GameView view, Entity e) {
        base.Init(view, e);
        view.Subscribe<SpawnEvent>(e.Name, OnSpawn);
        view.Subscribe<ActionEvent>(e.Name, OnAction);
        view.Subscribe<DeathEvent>(e.Name, OnDeath);

        if (Range) {
            StartCoroutine(FadeInRange((e as Sprit).Range));
        }
    }

    private IEnumerator FadeInRange(int range) {
        yield return UIAnimations.Ease(0, range, EasingFunction.Ease.EaseOutExpo, 0.6f, r => { Range.material.SetFloat("_Size", r); });
    }

    private IEnumerator FadeOutRange() {
        // Reads the current size so the fade-out starts from whatever value the material holds.
        var range = Range.material.GetFloat("_Size");
        yield return UIAnimations.Ease(range, 0, EasingFunction.Ease.EaseOutExpo, 0.6f, r => { Range.material.SetFloat("_Size", r); });
    }


    private void OnSpawn(SpawnEvent e) {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y, 0);
    }

    private void OnAction(ActionEvent e) {
        var clip = Config.GetClip(e.Sound);
        if (clip != null) {
            var routine = clip.Play(GetComponent<AudioSource>());
            StartCoroutine(routine);
        }

        // An equal x leaves the facing unchanged; a target to the left flips the sprite.
        if (e.Target.x > transform.localPosition.x) {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        if (e.Target.x < transform.localPosition.x) {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        // Both the unit's own animator and the separate Action animator receive the attack
        // trigger.
        GetComponent<Animator>().SetTrigger("Attack");
        Action.SetTrigger("Attack");
    }

    private void OnDeath(DeathEvent e) {
        GetComponent<Animator>().SetTrigger("Death");
        Action.SetTrigger("Dead");
        if (Range) {
            StartCoroutine(FadeOutRange());
        }

    }
}
