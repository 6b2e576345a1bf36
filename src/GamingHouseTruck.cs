/*
 * A car that loads athletes instead of hiding them. Each arriving athlete is drawn at order 0,
 * reparented to the truck and slid to a slot behind the previous one at Speed.
 */
using System.Collections;
using UnityEngine;

public class GamingHouseTruck :  GamingHouseCar
{

    public Transform Base;

    public float GapX;

    public float Speed;

    int Count;

    public override IEnumerator AfterMove(GamingHouseAthlete athlete)
    {
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 0;
        athlete.transform.SetParent(transform);
        // Count numbers the arrivals, so the nth athlete gets slot n-1.
        Count++;

        // Slot x is Base x minus GapX times (Count-1); with Base x 10 and GapX 4, the third
        // athlete goes to x 2.
        yield return Move(athlete.transform, new Vector2(Base.localPosition.x - GapX * (Count-1), Base.localPosition.y));
    }

    IEnumerator Move(Transform tr, Vector2 goal)
    {
        // The position is read after reparenting, so the distance is measured in the truck's local
        // space.
        var duration = Vector2.Distance(goal, tr.localPosition) / Speed;
        Vector3 start = tr.localPosition;
        tr.GetComponent<Animator>().SetBool("Move", true);
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.Linear, duration, r =>
        {
            tr.localPosition = Vector2.Lerp(start, goal, r);
        });

        tr.GetComponent<Animator>().SetBool("Move", false);
    }
}
