/*
 * Squat station, with X shifted 22 left. Play raises the athlete 3 units, plays "Squat" for a
 * random time, then restores the saved position.
 */
using System.Collections;
using UnityEngine;

public class HouseSquat : HousePlace
{
    public bool IsUsing;

    public float DurationMin;

    public float DurationMax;

    public override int X => base.X - 22;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        var pre = athlete.transform.localPosition;
        athlete.transform.localPosition = new Vector2(pre.x, pre.y + 3);

        athlete.GetComponent<Animator>().SetBool("Squat", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));

        athlete.GetComponent<Animator>().SetBool("Squat", false);
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.5f);
    }
}
