/*
 * Moves the effect toward Target at Speed units per second, turning to face it. On arrival it
 * resets rotation, triggers the End animation and then follows the target every frame. If the
 * target is gone first, the effect destroys itself.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SnakeView : EffectView
{
    public float Speed;
    
    private void Start()
    {
        StartCoroutine(Routine());
    }

    private void Rotate(Vector3 from, Vector3 to)
    {
        var v = to - from;
        var aTan2 = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        // When pointing left of vertical, the sprites are flipped vertically so the rotated art is
        // not upside down. The flip is only cleared on the root at arrival.
        if (aTan2 < -90 || aTan2 > 90)
        {
            var r = GetComponent<SpriteRenderer>();
            if (r)
            {
                r.flipY = true; 
            }

            foreach (Transform child in transform)
            {
                var child2 = child.GetComponent<SpriteRenderer>();
                if (child2)
                {
                    child2.flipY = true; 
                }
            }
        }

        var q = Quaternion.AngleAxis(aTan2, Vector3.forward);
        // A 360 degree limit always reaches q, so this turns in one step.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, q, 360);
    }

    private IEnumerator Routine()
    {
        while (true)
        {
            yield return null;
            if (!Target)
            {
                break;
            }
            
            var end = Target.transform.position;
            Rotate(transform.position, end);

            var speed = Speed * Time.deltaTime;
            // Snaps to the target when it is within this frame's step, so it never overshoots.
            if (Vector2.Distance(end, transform.position) <= speed)
            {
                transform.position = end;
                break;
            }

            var v = end - transform.position;
            v.Normalize();
            v *= speed;
            transform.position += v;
        }

        if (!Target)
        {
            Destroy(gameObject);
            yield break;
        }

        GetComponent<SpriteRenderer>().flipY = false;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        GetComponent<Animator>().SetTrigger("End");

        while (true)
        {
            transform.position = Target.transform.position;
            yield return null;
        }
    }
}
