/*
 * Sleeping visit. The athlete is snapped onto PlayerPos[bedIndex], drawn behind at order -1 with
 * "Sleeping" for a random time, then returned to the saved spot at order 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseBed : HousePlace
{
    public List<Transform> PlayerPos;

    public float DurationMin;

    public float DurationMax;

    public IEnumerator Play(GamingHouseAthlete athlete, int bedIndex)
    {
        Vector3 pre = athlete.transform.localPosition;
        yield return new WaitForSeconds(0.2f);

        athlete.GetComponent<SpriteRenderer>().flipX = false;
        athlete.GetComponent<SpriteRenderer>().sortingOrder = -1;
        athlete.transform.position = PlayerPos[bedIndex].position;
        athlete.GetComponent<Animator>().SetBool("Sleeping", true);
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Sleeping", false);
        athlete.transform.localPosition = pre;
        // Sets order 2 rather than restoring the previous value.
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 2;
        yield return new WaitForSeconds(0.2f);
    }
}
