/*
 * Stretches a chain from beside the Caster toward Casted, its length growing with elapsed time
 * until Duration, when the object destroys itself; each frame it re-anchors, rotates to face the
 * target and resizes the chain and the optional End piece.
 */
using UnityEngine;

public class ChainEffect : EffectView
{
  private float Progress;
  public SpriteRenderer Chain;
  public GameObject End;
  public Vector2 Offset;

  private void Rotate(Vector3 from, Vector3 to)
  {
    Vector3 v_diff = to - from;
    float degree = Mathf.Atan2(v_diff.y, v_diff.x) * Mathf.Rad2Deg;
    // Angles past ±90° point leftward, so this renderer and each direct child are flipped
    // vertically to keep the art upright after the rotation.
    if (degree < -90 || degree > 90)
    {
      SpriteRenderer renderer = GetComponent<SpriteRenderer>();
      if (renderer)
      {
        renderer.flipY = true;
      }
      foreach (Transform child in transform)
      {
        SpriteRenderer childRenderer = child.GetComponent<SpriteRenderer>();
        if (childRenderer)
        {
          childRenderer.flipY = true;
        }
      }
    }
    Quaternion rot = Quaternion.AngleAxis(degree, Vector3.forward);
    // A step limit of 360 degrees lets the rotation reach its target in a single call.
    transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, 360);
  }

  private void Update()
  {
    Progress += Time.deltaTime;
    float ratio = Progress / Duration;
    if (ratio >= 1f)
    {
      Destroy(gameObject);
      return;
    }
    Vector3 from = Caster.transform.position;
    from.y += Offset.y;

    if (Caster.transform.position.x > Casted.transform.position.x && End)
    {
      End.GetComponent<SpriteRenderer>().flipX = true;
    }

    if (Caster.GetComponent<SpriteRenderer>().flipX)
    {
      from.x -= Offset.x;
    }
    else
    {
      from.x += Offset.x;
    }
    gameObject.transform.position = from;
    Rotate(from, Casted.transform.position);
    // Example: a distance of 100 at ratio 0.5 gives 50; with End the chain is max(0, 50 - 20) = 30
    // wide and End sits at local x 43.
    float dist = Vector2.Distance(from, Casted.transform.position) * ratio;
    if (End)
    {
      float size = Mathf.Max(0, dist - 20);
      Chain.size = new Vector2(size, Chain.size.y);
      End.transform.localPosition = new Vector2(size + 13, 0);
    }
    else
    {
      Chain.size = new Vector2(dist, Chain.size.y);
    }
  }
}
