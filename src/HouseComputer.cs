/*
 * Gaming visit: the athlete is placed at PlayerPos with "Gaming" set for a random duration, then
 * put back where it stood.
 */
using System.Collections;
using UnityEngine;

public class HouseComputer : HousePlace
{
    public Transform PlayerPos;

    public float DurationMin;

    public float DurationMax;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        Vector3 pre = athlete.transform.localPosition;
        yield return new WaitForSeconds(0.2f);
        athlete.GetComponent<SpriteRenderer>().flipX = false;
        athlete.transform.position = PlayerPos.position;
        athlete.GetComponent<Animator>().SetBool("Gaming", true);
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Gaming", false);
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.2f);
    }
}
