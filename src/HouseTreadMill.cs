/*
 * Treadmill, with X shifted 25 left. Play lifts the athlete 3 units behind the machine at order -1
 * and reuses the "Move" walk animation as running in place. It then restores the position and sets
 * order 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseTreadMill : HousePlace
{
    public bool IsUsing;

    public float DurationMin;

    public float DurationMax;

    public override int X => base.X - 25;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        var pre = athlete.transform.localPosition;
        athlete.transform.localPosition = new Vector2(pre.x, pre.y + 3);

        athlete.GetComponent<SpriteRenderer>().sortingOrder = -1;
        // The walk animation shows running while the athlete stays in place.
        athlete.GetComponent<Animator>().SetBool("Move", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));

        athlete.GetComponent<Animator>().SetBool("Move", false);
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 2;
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.5f);
    }
}
