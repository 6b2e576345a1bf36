/*
 * Watering spot: X is shifted by XOff, and Play faces the athlete toward the vase according to
 * FromLeft before playing "Watering" for a random time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseVase : HousePlace
{
    public bool IsUsing;

    public bool FromLeft;

    public int XOff;

    public float DurationMin;

    public float DurationMax;

    public override int X => base.X + XOff;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        // When FromLeft is false, the sprite is flipped to face left.
        athlete.GetComponent<SpriteRenderer>().flipX = !FromLeft;
        athlete.GetComponent<Animator>().SetBool("Watering", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Watering", false);
        yield return new WaitForSeconds(0.5f);
    }
}
