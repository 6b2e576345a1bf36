/*
 * Sprite overlay for an effect view. Each frame it copies the casted object's sprite flip and sits
 * 20 units up, to the right when flipped and to the left otherwise. A coroutine fades it in while
 * it shrinks, holds it, then fades it out while it grows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChefUltView : MonoBehaviour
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
            transform.localPosition = new Vector2(20, 20);
        }
        else transform.localPosition = new Vector2(-20, 20);
    }

    IEnumerator UltRoutine()
    {
        // Scale is 3 - r, so the fade-in shrinks it from 3 to 2 and the fade-out grows it back to
        // 3; alpha peaks at 0.75.
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 0.3f, (r) =>
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, r * 0.75f));
            transform.localScale = new Vector3(3 - r, 3 - r, 3 - r);
        });
        yield return new WaitForSeconds(0.6f);
        yield return UIAnimations.Ease(1, 0, EasingFunction.Ease.EaseOutExpo, 0.3f, (r) =>
        {
            GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, r * 0.75f));
            transform.localScale = new Vector3(3 - r, 3 - r, 3 - r);
        });
    }
}
