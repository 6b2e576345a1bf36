/*
 * Pull-up bar, with X shifted 25 left. Play lifts the athlete to the bar's y minus YOff and keeps
 * its x, then shows "PullUp" behind the bar at order -1. Afterwards it restores the position and
 * sets order 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HousePullUp : HousePlace
{
    public bool IsUsing;

    public float YOff;

    public float DurationMin;

    public float DurationMax;

    public override int X => base.X - 25;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        var pre = athlete.transform.localPosition;
        athlete.transform.localPosition = new Vector2(pre.x, transform.localPosition.y - YOff);

        athlete.GetComponent<SpriteRenderer>().flipX = false;
        athlete.GetComponent<SpriteRenderer>().sortingOrder = -1;
        athlete.GetComponent<Animator>().SetBool("PullUp", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));

        athlete.GetComponent<Animator>().SetBool("PullUp", false);
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 2;
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.5f);
    }
}
