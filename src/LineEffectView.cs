/*
 * Effect view that stretches its line renderer from the caster to the casted object. Over 0.3
 * seconds it eases the line width from its start width to zero, re-tracking both ends on each
 * step, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineEffectView : EffectView
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LineRoutine(0.3f, Caster.transform, this.Casted.transform));
    }

    IEnumerator LineRoutine(float time, Transform from, Transform to)
    {
        var line = GetComponent<LineRenderer>();
        yield return UIAnimations.Ease(line.startWidth, 0, EasingFunction.Ease.EaseInOutExpo, time, (w) =>
        {
            line.SetPosition(0, from.position);
            line.SetPosition(1, to.position);
            line.startWidth = line.endWidth = w;
        });
        Destroy(this.gameObject);
    }
}
