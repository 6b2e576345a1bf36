/*
 * Bathroom visit run by the athlete's BathroomAct. The athlete is snapped onto ShitPos for a
 * random time, returned to where it stood, walked along its own row to WashPos's x, and then the
 * sink and the athlete play "Wash" together for one second. IsUsing is set and cleared by the
 * caller, not here.
 */
using System.Collections;
using UnityEngine;

public class HouseBathroom : HousePlace
{
    public bool IsUsing;

    public Transform ShitPos;

    public Transform WashPos;

    public float DurationMin;

    public float DurationMax;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        // The standing position is saved so the athlete can be put back after the seated pose.
        Vector3 pre = athlete.transform.localPosition;
        yield return new WaitForSeconds(0.2f);
        athlete.GetComponent<SpriteRenderer>().flipX = false;
        athlete.transform.position = ShitPos.position;
        athlete.GetComponent<Animator>().SetBool("Shit", true);
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Shit", false);
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.2f);

        // The wash spot's x is WashPos's local x plus the bathroom's local x, truncated to int; y
        // stays at the athlete's current height.
        yield return athlete.MoveTo(new Vector2Int(
            (int)(WashPos.transform.localPosition.x + transform.localPosition.x),
            (int)athlete.transform.localPosition.y));
        yield return new WaitForSeconds(0.1f);

        GetComponent<Animator>().SetBool("Wash", true);
        athlete.GetComponent<Animator>().SetBool("Wash", true);
        
        yield return new WaitForSeconds(1f);

        GetComponent<Animator>().SetBool("Wash", false);
        athlete.GetComponent<Animator>().SetBool("Wash", false);
    }

    public void EndPlay()
    {
        GetComponent<Animator>().SetBool("Wash", false);
    }
}
