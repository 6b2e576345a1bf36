/*
 * Shower whose Play only drives its own animator Ani: "Shower" on for a random time, then a
 * two-second wait. The athlete is not repositioned.
 */
using System;
using System.Collections;
using UnityEngine;

public class HouseShower : HousePlace
{
    public bool IsUsing;

    public Animator Ani;

    public float DurationMin;

    public float DurationMax;

    public IEnumerator Play()
    {
        Ani.SetBool("Shower", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(DurationMin, DurationMax));
        Ani.SetBool("Shower", false);
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Turns the effect off without the wait.
    /// </summary>
    public void EndPlay()
    {
        Ani.SetBool("Shower", false);
    }
}
