/*
 * Shows a condition icon above an athlete: up, normal or down according to the sign of delta. The
 * icon fades in while rising 5 units, stays, then is hidden and put back where it started. speed
 * divides every duration.
 */
using Syvovan.UI;
using System.Collections;
using UnityEngine;

public class LockerRoomPlayer : MonoBehaviour
{
    public int ID;
    public GameObject Condition;
    public Sprite Up, Normal, Down;

    public IEnumerator TriggerCondition(int delta, float speed)
    {
        Condition.SetActive(true);

        if (delta > 0)
        {
            Condition.GetComponent<SpriteRenderer>().sprite = Up;
        }
        else if (delta == 0)
        {
            Condition.GetComponent<SpriteRenderer>().sprite = Normal;
        }
        else
        {
            Condition.GetComponent<SpriteRenderer>().sprite = Down;
        }

        // Saved so the sitting lift and the rise don't build up over repeated calls.
        Vector3 origin = Condition.transform.localPosition;

        // A seated athlete gets 5 extra units of height before the rise.
        if (GetComponent<Animator>().GetBool("Sit"))
        {
            var p = Condition.transform.localPosition;
            Condition.transform.localPosition = new Vector3(p.x, p.y + 5f, 0f);
        }

        Vector3 from = Condition.transform.localPosition;
        var to = new Vector3(from.x, from.y + 5f, 0f);

        Condition.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
        // At speed 2 the fade-in takes 0.2 seconds.
        yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.EaseOutExpo, 0.4f / speed,
        (ratio) =>
        {
            Condition.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, ratio);
            var pos = Vector3.Lerp(from, to, ratio);
            Condition.transform.localPosition = pos;
        });

        // The icon stays for 0.4 / speed + 0.1, so 0.3 seconds at speed 2.
        yield return new WaitForSeconds(0.4f / speed + 0.1f);
        Condition.SetActive(false);
        Condition.transform.localPosition = origin;
    }
}

#pragma warning disable CS0660
#pragma warning disable CS0661
