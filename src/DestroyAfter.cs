/*
 * Removes its object either a number of seconds after Set(float) or once the GameView's NowFrame
 * reaches the frame given to Set(GameView, int); if an Animator is present it fires the Destroy
 * trigger instead of destroying directly.
 */
using System.Collections;
using UnityEngine;

public class DestroyAfter : MonoBehaviour
{
  private GameView View;
  private int Die;
  private bool UseView = false;

  public void Set(GameView view, int frame)
  {
    View = view;
    Die = frame;
    UseView = true;
  }

  public void Set(float after)
  {
    StartCoroutine(DestroyRoutine(after));
  }

  private IEnumerator DestroyRoutine(float after)
  {
    yield return new WaitForSeconds(after);
    if (GetComponent<Animator>())
    {
      GetComponent<Animator>().SetTrigger("Destroy");
    }
    else
    {
      Destroy(gameObject);
    }
  }

  private void Update()
  {
    if (!UseView)
    {
      return;
    }
    // UseView stays true, so once the frame is reached this branch runs again every frame.
    if (View.NowFrame >= Die)
    {
      if (GetComponent<Animator>())
      {
        GetComponent<Animator>().SetTrigger("Destroy");
      }
      else
      {
        Destroy(gameObject);
      }
    }
  }
}
