/*
 * Shows a die for its entity: on a RandomStateEvent it follows the caster's champion view and
 * flickers five random faces 0.04 seconds apart before settling on the rolled value; on a
 * DeathEvent it hides the face and plays the back's End.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceView : EntityView
{
  public int ID;
  public List<Sprite> Value;
  public GameObject Image;
  public Animator Back;
  public GameObject Trace;

  public override void Init(GameView view, Entity e)
  {
    base.Init(view, e);
    view.Subscribe<RandomStateEvent>(e.Name, OnRandom);
    view.Subscribe<DeathEvent>(e.Name, OnEnd);
  }

  private void OnRandom(RandomStateEvent e)
  {
    Trace = View.GetChampionView(e.Caster);
    StartCoroutine(RunDiceRoutine(e.Count));
  }

  /// <summary>
  /// Left empty so EntityView's own Update does not run here; position tracking happens in
  /// LateUpdate.
  /// </summary>
  protected override void Update()
  {

  }

  public void LateUpdate()
  {
    if (!Trace)
    {
      return;
    }
    transform.position = Trace.transform.position;
  }

  public IEnumerator RunDiceRoutine(int count)
  {
    for (int i = 0; i < 5; ++i)
    {
      Image.GetComponent<SpriteRenderer>().sprite = Value.RandomSelect(new UnityRandom());
      yield return new WaitForSeconds(0.04f);
    }
    Back.SetTrigger("Result");
    // count is 1-based: a roll of 3 shows Value[2].
    Image.GetComponent<SpriteRenderer>().sprite = Value[count - 1];
  }

  private void OnEnd(DeathEvent e)
  {
    Image.GetComponent<SpriteRenderer>().enabled = false;
    Back.SetTrigger("End");
  }
}
