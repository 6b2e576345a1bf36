/*
 * Sprite overlay for an effect view. Each frame it copies the casted object's facing and sits 5
 * units up and toward that side. A coroutine fades it in while it shrinks, fades it out, then
 * destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OgerHitView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(UltRoutine());
    }

    // Update is called once per frame
    void Update()
    {
        var effect = GetComponent<EffectView>();
        GetComponent<SpriteRenderer>().flipX = effect.Casted.GetComponent<SpriteRenderer>().flipX;
        if (GetComponent<SpriteRenderer>().flipX)
        {
            transform.localPosition = new Vector2(5, 5);
        }
        else transform.localPosition = new Vector2(-5, 5);
    }

    IEnumerator UltRoutine()
    {
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 0.3f, (r) =>
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, r * 0.75f));
            // Scale is 2 - 0.8r, so it shrinks from 2 to 1.2 during the fade-in; the fade-out
            // leaves the scale at 1.2.
            transform.localScale = new Vector3(2 - r * 0.8f, 2 - r * 0.8f, 2 - r * 0.8f);
        });
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseOutExpo, 0.3f, (r) =>
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, r * 0.75f));
        });
        Destroy(this.gameObject);
    }
}
