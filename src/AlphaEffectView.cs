/*
 * Makes the Casted object's sprite invisible ZeroTime seconds after start by setting its material
 * _Color alpha to 0, then opaque again RecoverTime seconds later.
 */
using System.Collections;
using UnityEngine;

public class AlphaEffectView : EffectView
{
  public float ZeroTime;
  public float RecoverTime;

  private void Start()
  {
    StartCoroutine(AlphaRoutine());
  }

  private IEnumerator AlphaRoutine()
  {
    yield return new WaitForSeconds(ZeroTime);
    Casted.GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 0));
    yield return new WaitForSeconds(RecoverTime);
    Casted.GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 1));
  }

  /// <summary>
  /// Restoring opacity here covers the effect being destroyed before the routine reaches its last
  /// step.
  /// </summary>
  private void OnDestroy()
  {
    Casted.GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1, 1, 1, 1));
  }
}
