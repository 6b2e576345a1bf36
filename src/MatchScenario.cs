/*
 * Plays the match arrival cutscene as a coroutine: the car eases in, the athletes spawn one by one
 * and walk across, the car eases out, and a full-screen image fades in. The caller has to run
 * RunScenario with StartCoroutine, and the coroutine ends when the fade finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchScenario : MonoBehaviour
{
    public Transform Car;
    public GameObject AthletePrefab;

    public Transform AthleteStart;
    public Transform AthleteEnd;
    public Transform CarStop;
    public Transform CarEnd;

    public Image Fade;
    
    public IEnumerator RunScenario(List<Athlete> athletes)
    {
        yield return new WaitForSeconds(0.5f);
        
        // 車　到着
        yield return UIAnimations.Ease(Car.localPosition, CarStop.localPosition,
            EasingFunction.Ease.EaseOutCubic, 1.0f,
            (v) => Car.transform.localPosition = v
        );
        yield return new WaitForSeconds(0.5f);
        // 挨拶
        foreach (var athlete in athletes)
        {
            // Walks aren't awaited: each one runs on its own coroutine, started 0.6 s after the
            // previous, so walks overlap.
            StartCoroutine(PlayAthlete(athlete));
            yield return new WaitForSeconds(0.6f);
        }
        // The last athlete then has 0.6 + 1.5 = 2.1 s, more than its 0.2 s delay plus 1 s walk,
        // before the car leaves.
        yield return new WaitForSeconds(1.5f);
        // 車　発信
        yield return UIAnimations.Ease(Car.localPosition, CarEnd.localPosition,
            EasingFunction.Ease.EaseInQuad, 2.0f,
            (v) => Car.transform.localPosition = v
        );
        Fade.gameObject.SetActive(true);
        // Only alpha goes from 0 to 1; the image's own RGB is kept.
        var color = Fade.color;
        yield return UIAnimations.Ease(0, 1.0f,
            EasingFunction.Ease.EaseOutExpo, 1.0f,
            (v) => Fade.color = new Color(color.r, color.g, color.b, v)
        );
    }

    IEnumerator PlayAthlete(Athlete athlete)
    {
        // Each copy is parented here in local space, starts at AthleteStart and is destroyed once
        // it reaches AthleteEnd.
        var obj = Instantiate(AthletePrefab);
        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = AthleteStart.localPosition;
        obj.GetComponent<HairMover>().Init(athlete);
        yield return new WaitForSeconds(0.2f);
        obj.GetComponent<Animator>().SetBool("Move", true);
        yield return UIAnimations.Ease(AthleteStart.localPosition, AthleteEnd.localPosition,
            EasingFunction.Ease.Linear, 1.0f,
            (v) => obj.transform.localPosition = v
        );
        Destroy(obj);
        
    }
}
