/*
 * Base car: when an athlete arrives, the default AfterMove hides the athlete's sprite and waits
 * one frame.
 */
using System.Collections;
using UnityEngine;

public class GamingHouseCar : MonoBehaviour
{
    public virtual IEnumerator AfterMove(GamingHouseAthlete athlete)
    {
        athlete.GetComponent<SpriteRenderer>().enabled = false;
        yield return null;
    }
}
