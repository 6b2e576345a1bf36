/*
 * Plays a timed construction scene as a coroutine, so the caller has to run it with StartCoroutine
 * or yield on it. Scrollers start, then the background and the man slide in, and gears turn while
 * the man works for five seconds. Then everything stops, the background slides back and both
 * transforms return to their start positions.
 */
using System.Collections;
using Syvovan;
using UnityEngine;

public class ConstructScenario : MonoBehaviour
{
    public Transform Background;
    public Transform Man;

    public float BGStartY;
    public float BGEndY;

    public float ManStartY;
    public float ManEndY;

    public IEnumerator Run()
    {
        foreach (var scroll in GetComponentsInChildren<SideScroll>())
        {
            scroll.Play(true);
        }

        // Each slide is a 1 second linear ease of the local y position, with x forced to 0.
        yield return new WaitForSeconds(.5f);
        yield return UIAnimations.Ease(BGStartY, BGEndY, EasingFunction.Ease.Linear, 1f, (float y) =>
        {
            Background.localPosition = new Vector2(0, y);
        });

        yield return new WaitForSeconds(.5f);
        yield return UIAnimations.Ease(ManStartY, ManEndY, EasingFunction.Ease.Linear, 1f, (float y) =>
        {
            Man.localPosition = new Vector2(0, y);
        });
        foreach (var gear in GetComponentsInChildren<Gear>())
        {
            gear.Play(true);
        }
        Man.GetComponent<Animator>().SetTrigger("Work");

        yield return new WaitForSeconds(5);
        Man.GetComponent<Animator>().SetTrigger("Complete");

        foreach (var gear in GetComponentsInChildren<Gear>())
        {
            gear.Play(false);
        }

        foreach (var scroll in GetComponentsInChildren<SideScroll>())
        {
            scroll.Play(false);
        }

        yield return new WaitForSeconds(3);
        yield return UIAnimations.Ease(BGEndY, BGStartY, EasingFunction.Ease.Linear, 1f, (float y) =>
        {
            Background.localPosition = new Vector2(0, y);
        });
        

        Man.GetComponent<Animator>().SetTrigger("End");

        // Man is never eased back, so it snaps to ManStartY here, leaving the scene ready for
        // another Run.
        Background.localPosition = new Vector2(0, BGStartY);
        Man.localPosition = new Vector2(0, ManStartY);

    }
}
