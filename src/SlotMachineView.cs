/*
 * Drops a slot machine in when its entity spawns, rolls three reels that stop one after another,
 * then shows the result. The reel targets come from RandomStateEvent. That event must arrive
 * before the reels start, after the drop ease and 0.5 seconds of waits. If it does not, the reels
 * use the default zeros.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class SlotMachineView : EntityView
{
    public GameObject Machine;
    public List<Sprite> Icons;
    public List<Sprite> Numbers;
    public SpriteRenderer Icon;
    public SpriteRenderer Number1;
    public SpriteRenderer Number2;
    public SpriteRenderer ResultIcon;
    public SpriteRenderer ResultTen;
    public SpriteRenderer ResultOne;
    public SfxInfo Audio;

    private int Type;
    private int Count;
    private int C1;
    private int C2;

    public override void Init(GameView view, Entity e)
    {
        base.Init(view, e);
        View.Subscribe<SpawnEvent>(e.Name, OnSpawn);
        view.Subscribe<RandomStateEvent>(e.Name, OnRandom);
        StartCoroutine(Audio.Play(GetComponent<AudioSource>()));
    }

    private void OnRandom(RandomStateEvent e)
    {
        Type = e.Type;
        Count = e.Count;
        // Splits Count into two reel digits that add up to it. Range excludes its upper bound, so
        // for Count 12, C1 is 3 to 9 and C2 is 9 to 3. The result sprites show Count's own digits,
        // 1 and 2.
        C1 = Random.Range(Mathf.Max(Count - 9, 0), Mathf.Min(Count, 10));
        C2 = Count - C1;
    }

    private void OnSpawn(SpawnEvent e)
    {
        transform.localPosition = new Vector3(e.Position.x, e.Position.y);
        StartCoroutine(SpawnEffect());
    }

    private IEnumerator SpawnEffect()
    {
        yield return UIAnimations.Ease(Machine.transform.localPosition.y, 10, EasingFunction.Ease.EaseInQuint,
            0.3f,
            y => { Machine.transform.localPosition = new Vector2(0, y); });

        Machine.GetComponent<Animator>().SetTrigger("Landing");
        yield return new WaitForSeconds(0.3f);
        Machine.GetComponent<Animator>().SetTrigger("Slot");

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(RollRoutine(0.4f, Icon, Icons, Type));
        StartCoroutine(RollRoutine(0.8f, Number1, Numbers, C1));
        StartCoroutine(RollRoutine(1.2f, Number2, Numbers, C2));

        // Runs after the last reel, which stops at 1.2 seconds, has landed.
        yield return new WaitForSeconds(1.4f);
        ResultIcon.sprite = Icons[Type];
        ResultTen.sprite = Numbers[Count / 10];
        ResultOne.sprite = Numbers[Count % 10];
    }

    private IEnumerator RollRoutine(float time, SpriteRenderer target, List<Sprite> cand, int type)
    {
        // The counter steps by 0.02 per swap rather than by real time, so about time/0.02 random
        // sprites show before the reel lands on the given index.
        for (var t = 0f; t < time; t += 0.02f)
        {
            target.sprite = cand.RandomSelect(new UnityRandom());
            yield return new WaitForSeconds(0.02f);
        }

        target.sprite = cand[type];
    }

    protected override void Update()
    {
        var g = GetComponent<SortingGroup>();
        if (g)
        {
            // Lower objects get a higher order and draw in front.
            g.sortingOrder = -(int) transform.localPosition.y;
        }
    }
}
