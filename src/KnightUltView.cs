/*
 * Orbits the object on an ellipse around Offset with radii Range: after StartDelay it slides to
 * the ellipse point at 170°, then advances AngleSpeed degrees per second, sorting behind on the
 * upper half and in front on the lower.
 */
using System.Collections;
using UnityEngine;

public class KnightUltView : MonoBehaviour
{
  private float Angle = 170;
  public Vector2 Offset;
  public Vector2 Range;
  public float AngleSpeed;
  public float StartDelay;

  private void Start()
  {
    StartCoroutine(Routine());
  }

  private Vector2 GetPos()
  {
    float x = Range.x * Mathf.Cos(Mathf.Deg2Rad * Angle);
    float y = Range.y * Mathf.Sin(Mathf.Deg2Rad * Angle);
    return new Vector2(x, y) + Offset;
  }

  private IEnumerator Routine()
  {
    yield return new WaitForSeconds(StartDelay);
    Vector3 start = transform.localPosition;
    Vector2 realStart = GetPos();
    float ratio = 0;
    while (ratio < 1f)
    {
      // The slide lasts about a sixth of a second; Lerp clamps the overshooting ratio, so it ends
      // exactly where the orbit begins.
      ratio += Time.deltaTime * 6;
      transform.localPosition = Vector2.Lerp(start, realStart, ratio);
      yield return null;
    }
    while (true)
    {
      Angle += Time.deltaTime * AngleSpeed;
      float x = Range.x * Mathf.Cos(Mathf.Deg2Rad * Angle);
      float y = Range.y * Mathf.Sin(Mathf.Deg2Rad * Angle);
      transform.localPosition = new Vector2(x, y) + Offset;
      if (y > 0)
      {
        GetComponent<SpriteRenderer>().sortingLayerName = "BackEffect";
      }
      else
      {
        GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
      }
      yield return null;
    }
  }
}
