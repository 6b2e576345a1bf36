/*
 * Controls one resident of the gaming house. Init links it to the house, its computer, its bed and
 * a name label, and Start runs an endless loop that picks a random activity, walks there along a
 * path from House.PathFind and then waits on that facility's Play coroutine. Shared facilities are
 * reserved through an IsUsing flag or a seat from Alloc. The reservation is made before walking
 * and released after Play, so other residents skip the facility in the meantime. MoveToStadium may
 * replace that loop with a walk to the house's car. Walking interpolates in a straight line at
 * Speed times SpeedMultiplier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GamingHouseAthlete : MonoBehaviour
{

    public GamingHouse House;

    public HouseBed Bed;

    /// <summary>
    /// Passed to Bed.Play, which uses it to pick the spot in Bed.PlayerPos where this resident
    /// lies.
    /// </summary>
    public int BedIndex;

    public HouseComputer Computer;

    public float Speed;

    /// <summary>
    /// Key into Store.Global's Athlete records, used for the label name and the team check in
    /// MoveToStadium; a negative value skips that check.
    /// </summary>
    public int ID;

    /// <summary>
    /// Becomes true when MoveToStadium ends, either after reaching the car or at once for a
    /// resident not on the first team.
    /// </summary>
    public bool EndScene = false;

    public GameObject NamePrefab;

    /// <summary>
    /// Multiplies Speed in MoveTo: CleanerAct sets it to 2 and back to 1, and MoveToStadium sets it
    /// to 3.
    /// </summary>
    [NonSerialized]
    public float SpeedMultiplier = 1f;

    /// <summary>
    /// Kept in a field so MoveToStadium can stop the same enumerator that Start launched.
    /// </summary>
    private IEnumerator PlayingRoutine;


    protected GameObject NameUI;

    /// <summary>
    /// Number of the last act that actually ran; -1 means none yet, so the first roll is never
    /// treated as a repeat.
    /// </summary>
    protected int PreAct = -1;

    public bool IsInMove = false;

    /// <summary>
    /// Assigns ID before InitName runs, because the label looks up the name by ID. House must be
    /// set before the first Act, since every act reads it.
    /// </summary>
    public void Init(GamingHouse house, HouseComputer computer, HouseBed bed, int bedIndex, int id)
    {
        House = house;
        Computer = computer;
        Bed = bed;
        BedIndex = bedIndex;
        ID = id;

        InitName();
    }

    protected virtual void InitName()
    {
        // The label is parented to the object tagged Canvas, not to this resident; SetParent with
        // false keeps the prefab's local layout values.
        RectTransform canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
        NameUI = Instantiate(NamePrefab);
        NameUI.transform.SetParent(canvas, false);
        NameUI.GetComponent<Ver2.MemberName>().Init(this, Store.Global.Get<Athlete>(ID).Name);
    }

    void OnDestroy()
    {
        // Needed because the label lives under the canvas and would otherwise outlast the
        // resident.
        Destroy(NameUI);
    }

    void Start()
    {
        PlayingRoutine = PlayerRoutine();
        StartCoroutine(PlayingRoutine);
    }

    /// <summary>
    /// Ends the idle loop and walks the resident to the car. It only does this when the resident is
    /// on the first team or has a negative ID; otherwise it just flags EndScene.
    /// </summary>
    public IEnumerator MoveToStadium()
    {
        if (ID >= 0 && Store.Global.Get<Athlete>(ID).Belong != AthleteBelong.FirstTeam)
        {
            EndScene = true;
            yield break;
        }

        // Stops the activity loop at whatever point it has reached, including mid-walk or
        // mid-Play.
        StopCoroutine(PlayingRoutine);
        // Resetting the animator trigger and clearing every bool parameter drops any activity pose
        // (Sleeping, Gaming, Move and others) before the walk.
        GetComponent<Animator>().SetTrigger("Reset");
        // Draws the resident above the house furniture, whose poses use orders -1 to 2.
        GetComponent<SpriteRenderer>().sortingOrder = 5;
        foreach (AnimatorControllerParameter parameter in GetComponent<Animator>().parameters)
        {
            if (parameter.type == AnimatorControllerParameterType.Bool)
            {
                GetComponent<Animator>().SetBool(parameter.name, false);
            }
        }
        SpeedMultiplier = 3f;
        // Follows House.CarMove point by point, then lets the car decide what happens on arrival:
        // the base car hides the sprite, and the truck lines the resident up on its back.
        yield return Move(House.CarMove);
        yield return House.MoveCar.AfterMove(this);
        EndScene = true;
    }

    IEnumerator PlayerRoutine()
    {
        // Each pass waits for one Act to finish before rolling again.
        while (true)
        {
            yield return Act();
        }
    }

    protected virtual IEnumerator Act()
    {
        // Integer Random.Range excludes the max, so the roll is 0..12. A roll equal to PreAct, or
        // one whose facility is missing or busy, returns without doing anything and leaves PreAct
        // unchanged. For example, after the table (6), another 6 skips the pass.
        int act = Random.Range(0, 13);
        if (PreAct == act)
        {
            yield break;
        }
        switch (act)
        {
            case 0:
                yield return ComputerAct();
                break;
            case 1:
                yield return BedAct();
                break;
            case 2:
                yield return RandomMoveAct();
                break;
            case 3:
                // Checked here, before CleanerAct claims the cleaner, so two residents never hold
                // it at once.
                if (House.Cleaner == null || House.Cleaner.IsUsing)
                {
                    yield break;
                }
                yield return CleanerAct();
                break;
            case 4:
                if (House.Bathrooms.Count == 0)
                {
                    yield break;
                }
                // Only one random bathroom is tried; if it is busy, the pass is skipped rather
                // than another bathroom being picked.
                HouseBathroom bath = House.Bathrooms.RandomSelect(new UnityRandom());
                if (bath.IsUsing)
                {
                    yield break;
                }
                yield return BathroomAct(bath);
                break;
            case 5:
                if (House.Showers.Count == 0)
                {
                    yield break;
                }
                HouseShower shower = House.Showers.RandomSelect(new UnityRandom());
                if (shower.IsUsing)
                {
                    yield break;
                }
                yield return ShowerAct(shower);
                break;
            case 6:
                // A seat is guaranteed free here, so TableAct's Alloc cannot return -1.
                if (House.Table.IsFull)
                {
                    yield break;
                }
                yield return TableAct();
                break;
            case 7:
                if (House.TV == null || House.TV.IsFull)
                {
                    yield break;
                }
                yield return TVAct();
                break;
            case 8:
                if (House.Vases.Count == 0)
                {
                    yield break;
                }
                HouseVase vase = House.Vases.RandomSelect(new UnityRandom());
                if (vase.IsUsing)
                {
                    yield break;
                }
                yield return VaseAct(vase);
                break;
            case 9:
                if (House.Squat == null || House.Squat.IsUsing)
                {
                    yield break;
                }
                yield return SquatAct();
                break;
            case 10:
                if (House.Dumbbell == null || House.Dumbbell.IsUsing)
                {
                    yield break;
                }
                yield return DumbbellAct();
                break;
            case 11:
                if (House.PullUp == null || House.PullUp.IsUsing)
                {
                    yield break;
                }
                yield return PullUpAct();
                break;
            case 12:
                if (House.TreadMill == null || House.TreadMill.IsUsing)
                {
                    yield break;
                }
                yield return TreadMillAct();
                break;
        }
        // Recorded only after the chosen activity has completed.
        PreAct = act;
    }

    /// <summary>
    /// There is no busy flag here: the resident uses the computer that was passed to Init.
    /// </summary>
    protected IEnumerator ComputerAct()
    {
        // Target x is the computer's X plus the seat offset truncated to int, e.g. X 40 and offset
        // 6.7 give 46.
        yield return Move(Computer.Floor, Computer.X + (int)Computer.PlayerPos.localPosition.x);
        yield return Computer.Play(this);
    }

    protected IEnumerator BedAct()
    {
        // Walks to the offset of spot 0 whatever BedIndex is; Bed.Play then places the resident on
        // PlayerPos[BedIndex].
        yield return Move(Bed.Floor, Bed.X + (int)Bed.PlayerPos[0].localPosition.x);
        yield return Bed.Play(this, BedIndex);
    }

    protected IEnumerator ShowerAct(HouseShower shower)
    {
        // Claimed before walking, so others treat the shower as busy during the approach too.
        shower.IsUsing = true;
        yield return Move(shower);
        yield return shower.Play();
        shower.IsUsing = false;
    }

    protected IEnumerator RandomMoveAct()
    {
        // Floor is 0 or 1, and x falls in -30..29.
        int floor = Random.Range(0, 2);
        int x = Random.Range(-30, 30);
        yield return new WaitForSeconds(0.2f);
        yield return Move(floor, x);
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Carries the cleaner around. The resident takes it ("Get"), wanders three times at double
    /// speed, returns it ("Put"), and only then releases the flag and restores normal speed.
    /// </summary>
    protected IEnumerator CleanerAct()
    {
        House.Cleaner.IsUsing = true;
        yield return Move(House.Cleaner);
        GetComponent<Animator>().SetTrigger("Get");
        House.Cleaner.Use();
        yield return new WaitForSeconds(0.8f);
        SpeedMultiplier = 2f;
        yield return RandomMoveAct();
        yield return RandomMoveAct();
        yield return RandomMoveAct();
        yield return Move(House.Cleaner);
        GetComponent<Animator>().SetTrigger("Put");

        House.Cleaner.EndUse();
        yield return new WaitForSeconds(1f);
        SpeedMultiplier = 1f;
        House.Cleaner.IsUsing = false;
    }

    protected IEnumerator BathroomAct(HouseBathroom bathroom)
    {
        bathroom.IsUsing = true;
        yield return Move(bathroom);
        yield return bathroom.Play(this);
        bathroom.IsUsing = false;
    }

    protected IEnumerator TableAct()
    {
        // Reserves a seat index for this resident for the whole walk and meal; Free returns it
        // afterwards.
        int pos = House.Table.Alloc();
        yield return Move(House.Table, pos);
        yield return House.Table.Play(this, pos);
        House.Table.Free(pos);
    }


    /// <summary>
    /// Same seat reservation as TableAct, but on the TV.
    /// </summary>
    protected IEnumerator TVAct()
    {
        int pos = House.TV.Alloc();
        yield return Move(House.TV, pos);
        yield return House.TV.Play(this, pos);
        House.TV.Free(pos);
    }

    protected IEnumerator VaseAct(HouseVase vase)
    {
        vase.IsUsing = true;
        yield return Move(vase);
        yield return vase.Play(this);
        vase.IsUsing = false;
    }

    protected IEnumerator SquatAct()
    {
        House.Squat.IsUsing = true;
        yield return Move(House.Squat);
        yield return House.Squat.Play(this);
        House.Squat.IsUsing = false;
    }

    protected IEnumerator DumbbellAct()
    {
        House.Dumbbell.IsUsing = true;
        yield return Move(House.Dumbbell);
        yield return House.Dumbbell.Play(this);
        House.Dumbbell.IsUsing = false;
    }

    protected IEnumerator PullUpAct()
    {
        House.PullUp.IsUsing = true;
        yield return Move(House.PullUp);
        yield return House.PullUp.Play(this);
        House.PullUp.IsUsing = false;
    }

    protected IEnumerator TreadMillAct()
    {
        House.TreadMill.IsUsing = true;
        yield return Move(House.TreadMill);
        yield return House.TreadMill.Play(this);
        House.TreadMill.IsUsing = false;
    }

    IEnumerator Move(List<Vector2Int> path)
    {
        // IsInMove and the "Move" animator bool are raised for the whole path and cleared only
        // after its last point.
        IsInMove = true;
        GetComponent<Animator>().SetBool("Move", true);
        foreach (var pos in path)
        {
            yield return MoveTo(pos);
        }
        GetComponent<Animator>().SetBool("Move", false);
        IsInMove = false;
    }

    IEnumerator Move(HouseMultiUsePlace goal, int pos)
    {
        // The goal's X plus the truncated offset of seat pos. For example, TV X 100 with a seat at
        // 12.5 gives 112.
        var path = House.PathFind(this, goal.Floor, goal.X + (int)goal.PlayerPos[pos].localPosition.x);
        yield return Move(path);
    }

    IEnumerator Move(HousePlace goal)
    {
        var path = House.PathFind(this, goal);
        yield return Move(path);
    }

    IEnumerator Move(int floor, int x)
    {
        var path = House.PathFind(this, floor, x);
        yield return Move(path);
    }

    public IEnumerator MoveTo(Vector2Int pos)
    {
        Vector2 start = transform.localPosition;
        Vector2 end = pos;
        float length = Vector2.Distance(start, end);
        // Time is distance over speed: 30 units at Speed 10 and multiplier 3 take 1 second. Zero
        // distance gives zero duration, so the loop is skipped.
        float duration = length / (Speed * SpeedMultiplier);
        float t = 0;

        // Facing changes only with horizontal motion; a purely vertical step keeps the current
        // flip.
        if (end.x < start.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        } else if (end.x > start.x)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }

        while (t < duration)
        {
            // Clamping t makes the last frame land at a rate of exactly 1.
            t = Mathf.Min(t + Time.deltaTime, duration);
            var rate = t / duration;

            transform.localPosition = Vector2.Lerp(start, end, rate);

            yield return null;
        }
        // Snaps to the exact target, which also covers the zero-length case where the loop never
        // runs.
        transform.localPosition = end;
    }
}
