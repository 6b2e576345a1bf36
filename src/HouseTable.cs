/*
 * Dining table: a seated visit on seat cnt (from Alloc), with "Eating" for a random time, after
 * which the athlete is returned to its saved position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HouseTable : HouseMultiUsePlace
{
    public float DurationMin;

    public float DurationMax;

    public IEnumerator Play(GamingHouseAthlete athlete, int cnt)
    {
        Vector3 pre = athlete.transform.localPosition;
        yield return new WaitForSeconds(0.2f);
        athlete.GetComponent<SpriteRenderer>().flipX = false;
        // Uses the world position of the reserved seat, so each concurrent diner gets its own
        // spot.
        athlete.transform.position = PlayerPos[cnt].position;
        athlete.GetComponent<Animator>().SetBool("Eating", true);
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Eating", false);
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.5f);
    }
}
