/*
 * Fades this object's sprite, tinted white, from StartAlpha on a 0–255 scale to fully transparent
 * with an exponential ease-out over Duration, then destroys the object.
 */
using System.Collections;
using UnityEngine;

public class AfterImage : MonoBehaviour
{
  public float Duration;
  public float StartAlpha;

  public void Start()
  {
    StartCoroutine(Routine());
  }

  private IEnumerator Routine()
  {
    yield return UIAnimations.Ease(StartAlpha / 255, 0, EasingFunction.Ease.EaseOutExpo, Duration, (a) =>
    {
      GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, a);
    });
    Destroy(gameObject);
  }
}
