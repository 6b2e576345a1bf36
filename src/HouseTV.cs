/*
 * TV with seats. Play seats an athlete on PlayerPos[p], using "Sit" for seat 0 and "TV" otherwise,
 * and counts viewers in ViewCount. Update shows the On screen while that count is positive, and
 * OnRoutine swaps its sprite every 0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HouseTV : HouseMultiUsePlace
{

    public GameObject On;

    public List<Sprite> OnSprite;

    public float DurationMin;

    public float DurationMax;

    int ViewCount = 0;

    void Start()
    {
        StartCoroutine(OnRoutine());
    }

    public IEnumerator Play(GamingHouseAthlete athlete, int p)
    {
        Vector3 pre = athlete.transform.localPosition;
        yield return new WaitForSeconds(0.2f);
        athlete.GetComponent<SpriteRenderer>().flipX = false;
        athlete.transform.position = PlayerPos[p].position;
        athlete.GetComponent<Animator>().SetBool(p == 0 ? "Sit" : "TV", true);
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 1;

        // Raised only while the athlete is seated, so the screen turns on and off with actual
        // viewers.
        ViewCount++;
        yield return new WaitForSeconds(Random.Range(DurationMin, DurationMax));

        ViewCount--;
        athlete.GetComponent<SpriteRenderer>().sortingOrder = 2;
        athlete.GetComponent<Animator>().SetBool(p == 0 ? "Sit" : "TV", false);
        athlete.transform.localPosition = pre;
        yield return new WaitForSeconds(0.5f);
    }

    private void Update()
    {
        On.SetActive(ViewCount > 0);
    }

    IEnumerator OnRoutine()
    {
        float t = 0;
        while (true)
        {
            t += Time.deltaTime;
            // Time is accumulated and reset on each swap, so the picture changes about five times
            // a second.
            if (t >= 0.2f)
            {
                On.GetComponent<SpriteRenderer>().sprite = OnSprite.RandomSelect(new UnityRandom());
                t = 0;
            }
            yield return null;
        }
    }
}
