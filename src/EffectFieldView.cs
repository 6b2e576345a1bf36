/*
 * Shows an area effect. Init sizes the particle emitter to the field's range minus ParticleOff,
 * then after Delay eases the sprite material's size from zero up to the range. It starts sound
 * only if an AudioSource exists. Spawn events place the effect, and flag events set a bool on
 * every animator under it.
 */
using System;
using UnityEngine;
using System.Collections;

public class EffectFieldView : EntityView {
    public ParticleSystem Particle;
    public float Delay;
    // ReSharper disable once InconsistentNaming
    public float ParticleOff;
    public SfxInfo Audio;


    public override void Init(GameView view, Entity e) {
        var field = e as EffectField;
        var range = field.Range;

        if (Particle.gameObject.activeInHierarchy) {
            var shape = Particle.shape;
            shape.radius = range - ParticleOff;
            StartCoroutine(EaseRoutine(range));
        }

        if (GetComponent<AudioSource>()) {
            StartCoroutine(Audio.Play(GetComponent<AudioSource>()));
        }

        base.Init(view, e);
        view.Subscribe<SpawnEvent>(e.Name, OnSpawn);
        view.Subscribe<FlagEvent>(e.Name, OnFlag);
    }

    private IEnumerator EaseRoutine(float range) {
        yield return new WaitForSeconds(Delay);

        // The starting outline size caps the outline while the size grows, so the outline never
        // exceeds its original value.
        var outline = GetComponent<SpriteRenderer>().material.GetFloat("_OutlineSize");
        yield return UIAnimations.Ease(0, range, EasingFunction.Ease.EaseOutQuad, 0.3f, r => {
            GetComponent<SpriteRenderer>().material.SetFloat("_Size", r);
            GetComponent<SpriteRenderer>().material.SetFloat("_OutlineSize", Mathf.Min(r, outline));
        });
    }

    private void OnFlag(FlagEvent e) {
        var animators = GetComponentsInChildren<Animator>();
        foreach (var child in animators) {
            child.SetBool(e.Flag, true);
        }
    }

    private void OnSpawn(SpawnEvent e) {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y, 0);
    }

    /// <summary>
    /// The empty override stops the base depth sorting from running for this view.
    /// </summary>
    protected override void Update() { }
}
