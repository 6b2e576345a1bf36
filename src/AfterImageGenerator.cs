/*
 * While enabled, checks every Step seconds whether the current sprite is one of the Run frames
 * and, if so, leaves behind a Prefab copy with the same sprite, flip and position, forming a trail
 * of after-images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfterImageGenerator : MonoBehaviour
{
  public GameObject Prefab;
  public float Step;
  public List<Sprite> Run;

  public void OnEnable()
  {
    StartCoroutine(Routine());
  }

  private IEnumerator Routine()
  {
    while (true)
    {
      yield return new WaitForSeconds(Step);
      Sprite spr = GetComponent<SpriteRenderer>().sprite;
      if (Run.Contains(spr))
      {
        GameObject after = Instantiate(Prefab);
        after.transform.SetParent(transform.parent, false);
        after.transform.position = transform.position;
        after.GetComponent<SpriteRenderer>().flipX = GetComponent<SpriteRenderer>().flipX;
        after.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
      }
    }
  }
}
