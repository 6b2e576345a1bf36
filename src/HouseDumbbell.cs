/*
 * Dumbbell station. X is shifted 22 left so the athlete stops beside it, and Play swaps BG to the
 * Use sprite and sets "Dumbbell" for a random time without moving the athlete.
 */
using System.Collections;
using UnityEngine;

public class HouseDumbbell : HousePlace
{
    public bool IsUsing;

    public float DurationMin;

    public float DurationMax;

    public SpriteRenderer BG;

    public Sprite NotUse;

    public Sprite Use;

    public override int X => base.X - 22;

    public IEnumerator Play(GamingHouseAthlete athlete)
    {
        BG.sprite = Use;
        athlete.GetComponent<Animator>().SetBool("Dumbbell", true);
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));
        athlete.GetComponent<Animator>().SetBool("Dumbbell", false);
        BG.sprite = NotUse;
        yield return new WaitForSeconds(0.5f);
    }
}
