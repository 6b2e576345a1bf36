/*
 * Spawns an EffectPrefab as a child at the local origin with no rotation immediately and then
 * every Period seconds, for as long as the coroutine runs.
 */
using System.Collections;
using UnityEngine;

public class EffectGenerator : MonoBehaviour
{
  public GameObject EffectPrefab;
  public float Period;

  private void Start()
  {
    StartCoroutine(Generate());
  }

  private IEnumerator Generate()
  {
    while (true)
    {
      GameObject effect = Instantiate(EffectPrefab);
      effect.transform.SetParent(transform);
      effect.transform.localPosition = new Vector3(0, 0, 0);
      effect.transform.localRotation = Quaternion.Euler(0, 0, 0);
      yield return new WaitForSeconds(Period);
    }
  }
}
