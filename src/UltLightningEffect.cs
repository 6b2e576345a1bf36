/*
 * Stretches a lightning sprite from its caster to its target on each frame. Update computes the
 * start point, rotates the sprite to face the target, then sets its x scale to the distance
 * divided by Width. The sprite starts at zero x scale, so nothing shows before the first update
 * that has a target.
 */
using UnityEngine;

public class UltLightningEffect : EffectView
{
    public float Width;
    private void Start()
    {
        transform.localScale = new Vector3(0, 1, 1);
    }
    
    private void Rotate(Vector3 from, Vector3 to)
    {
        var v = to - from;
        float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        
        // When the sprite points to the left it would render upside down, so it and its child
        // sprites are flipped vertically.
        if (angle < -90 || angle > 90)
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer)
            {
                spriteRenderer.flipY = true;
            }

            foreach (Transform child in transform)
            {
                var spriteRenderer2 = child.GetComponent<SpriteRenderer>();
                if (spriteRenderer2)
                {
                    spriteRenderer2.flipY = true;
                }

            }
        }

        var q = Quaternion.AngleAxis(angle, Vector3.forward);
        // RotateTowards with a 360-degree step reaches q in a single call.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, 360);
    }
    
    // Update is called once per frame
    protected void Update()
    {
        var from = transform.localPosition + Casted.transform.localPosition;

        if (!Target)  return;
        Rotate(from, Target.transform.localPosition);
        // Width is the sprite's length at scale 1; e.g. a distance of 10 with Width 2 gives an x
        // scale of 5.
        float distance = Vector2.Distance(from, Target.transform.localPosition) / Width;
        transform.localScale = new Vector3(distance, 1, 1);
    }
}
