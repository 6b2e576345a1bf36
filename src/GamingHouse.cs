/*
 * Runs the team house scene. A coach spawns at start, and each frame the athlete views are synced
 * with team 0 in the global store, each given a computer and a bed by slot index. PathFind builds
 * floor-to-floor waypoint lists through stairs. MoveToStadium plays the departure: the car
 * arrives, everyone walks to it, it drives off, the screen fades and the callback runs, and a key
 * press cuts the wait for the car short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvovan;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Ver2.Ingame.Stadium;

public class GamingHouse : MonoBehaviour
{
    public CameraSetter Setter;

    public delegate void AfterMove();

    public List<HouseBed> TwoBed;
    public List<HouseBed> Bed;
    public List<HouseStair> Stairs;
    public List<HouseComputer> Computer;
    public List<HouseVase> Vases;
    public HouseCleaner Cleaner;
    public List<HouseBathroom> Bathrooms;
    public List<HouseShower> Showers;
    public HouseSquat Squat;
    public HouseDumbbell Dumbbell;
    public HousePullUp PullUp;
    public HouseTreadMill TreadMill;
    public HouseTable Table;

    public float CarSpeed;
    public HousePlace CarEnd;
    public HousePlace CarMove;
    public HouseTV TV;
    public GamingHouseCar MoveCar;
    public Transform Car;
    public Transform CarLast;

    public List<int> FloorY;
    public GameObject AthletePrefab;
    public GameObject CoachPrefab;
    public Transform Background;

    public Image Fade;
    public float LeftX;
    public float RightX;

    /// <summary>
    /// The index is meaningful: it picks each view's computer and bed. Removed views leave null, so
    /// the other views keep their slots.
    /// </summary>
    private readonly List<GamingHouseAthlete> Athletes = new List<GamingHouseAthlete>();
    private GamingHouseCoach Coach;
    private bool DoneMove;


    void Start()
    {
        Setter.Set();
        var coachObject = Instantiate(CoachPrefab);
        coachObject.transform.SetParent(Background, false);
        // Characters spawn at a random x between LeftX and RightX at height FloorY[1].
        coachObject.transform.localPosition = new Vector2(Random.Range(LeftX, RightX), FloorY[1]);
        var coach = coachObject.GetComponent<GamingHouseCoach>();
        coach.Init(this, null, null, -1, -1);
        Coach = coach;
    }

    // Update is called once per frame
    void Update()
    {
        // Views whose athlete no longer has a team are destroyed, and their slot is nulled rather
        // than removed.
        for (var i = 0; i < Athletes.Count; i++)
        {
            var athlete = Athletes[i];
            if (!athlete) continue;
            var info = Store.Global.Get<Athlete>(athlete.ID);
            if (info.Team == null)
            {
                Destroy(athlete.gameObject);
                Athletes[i] = null;
            }
        }

        // Any team 0 athlete without a live view gets one through Add.
        foreach (var athlete in Store.Global.Get<TeamInfo>(0).Athletes)
        {
            var view = Athletes.Find(a => a && a.ID == athlete.ID);
            if (view) continue;
            Add(athlete);
        }
    }

    private void Add(Athlete athlete)
    {
        var obj = Instantiate(AthletePrefab);
        obj.transform.SetParent(Background, false);
        obj.transform.localPosition = new Vector2(Random.Range(LeftX, RightX), FloorY[1]);
        obj.GetComponent<HairMover>().Init(athlete);

        // The first null slot is reused, and the list grows only when there is none.
        var place = Athletes.FindIndex(a => !a);
        if (place == -1)
        {
            place = Athletes.Count;
            Athletes.Add(null);
        }

        var view = obj.GetComponent<GamingHouseAthlete>();
        // The first Bed.Count slots get single beds, and later slots pair up on TwoBed with side 0
        // or 1. With 3 single beds, slot 4 gets TwoBed[0] side 1 and slot 5 gets TwoBed[1] side 0.
        // Computer needs an entry for every slot used.
        view.Init(this, Computer[place],
            place >= Bed.Count ? TwoBed[(place - Bed.Count) / 2] : Bed[place],
            place >= Bed.Count ? (place - Bed.Count) % 2 : 0, athlete.ID);
        Athletes[place] = view;
    }


    IEnumerator MoveToStadiumAni()
    {
        yield return new WaitForSeconds(0.5f);
        // The car's sorting order is 3 while it drives in, 1 once its door opens, and 99 as it
        // leaves.
        Car.GetComponent<SpriteRenderer>().sortingOrder = 3;
        var endPos = CarEnd.transform.localPosition;
        endPos.x += 6;
        yield return UIAnimations.Ease(Car.localPosition, endPos, EasingFunction.Ease.EaseOutQuad, 1,
            (Vector3 v) => { Car.transform.localPosition = v; });
        yield return new WaitForSeconds(0.5f);
        Car.GetComponent<Animator>().SetTrigger("Open");
        Car.GetComponent<SpriteRenderer>().sortingOrder = 1;
        yield return new WaitForSeconds(0.5f);
        foreach (var shower in Showers)
        {
            shower.EndPlay();
        }

        foreach (var bathroom in Bathrooms)
        {
            bathroom.EndPlay();
        }

        foreach (var athlete in Athletes.Where(a => a))
        {
            StartCoroutine(athlete.MoveToStadium());
        }

        StartCoroutine(Coach.MoveToStadium());
        // Waits until every live athlete view and the coach report EndScene.
        while (Athletes.Where(a => a).Any(a => !a.EndScene) || !Coach.EndScene)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);
        Car.GetComponent<Animator>().SetTrigger("Close");
        yield return new WaitForSeconds(1);
        // The exit lasts distance / CarSpeed seconds, so 30 units at speed 15 takes 2 seconds.
        var delta = Vector2.Distance(Car.localPosition, CarLast.localPosition) /CarSpeed;
        Car.GetComponent<SpriteRenderer>().sortingOrder = 99;
        yield return UIAnimations.Ease(Car.localPosition, CarLast.localPosition, EasingFunction.Ease.EaseInQuad, delta,
            (Vector3 v) => { Car.transform.localPosition = v; });

        DoneMove = true;
    }

    IEnumerator AfterMoveRoutine(AfterMove func)
    {
        while (!DoneMove)
        {
            // A key press only ends this wait. The fade then starts while the car coroutine keeps
            // running.
            if (Input.anyKey)
            {
                DoneMove = true;
            }

            yield return null;
        }

        Fade.gameObject.SetActive(true);
        var c = Fade.color;
        // Fades the alpha of Fade from 0 to 1 over 1 second, keeping its RGB, then calls func.
        yield return UIAnimations.Ease(0, 1, EasingFunction.Ease.EaseOutExpo, 1,
            (float v) => { Fade.color = new Color(c.r, c.g, c.b, v); });
        func();
    }

    public void MoveToStadium(AfterMove func)
    {
        // The flag is cleared before both coroutines start, so a flag left true by an earlier
        // departure cannot skip the wait.
        DoneMove = false;
        StartCoroutine(MoveToStadiumAni());
        StartCoroutine(AfterMoveRoutine(func));
    }

    public List<Vector2Int> PathFind(GamingHouseAthlete athlete, int floor, int x)
    {
        // A standing athlete is first snapped to the last FloorY entry not above y + 16, or to
        // -100 if there is none. With FloorY [0, 100, 200] and y 90, the value 106 ≥ 100 gives
        // 100. A moving athlete keeps its y.
        if (!athlete.IsInMove)
        {
            var y = -100f;
            for (var i = 0; i < FloorY.Count; i++)
            {
                if (FloorY[i] <= athlete.transform.localPosition.y + 16)
                {
                    y = FloorY[i];
                }
            }

            athlete.transform.localPosition = new Vector2(athlete.transform.localPosition.x, y);
        }

        var start = Vector2Int.FloorToInt(athlete.transform.localPosition);
        return PathFind(start, Vector2Int.FloorToInt(new Vector2(x, FloorY[floor])));
    }

    public List<Vector2Int> PathFind(GamingHouseAthlete athlete, HousePlace goal)
    {
        return PathFind(athlete, goal.Floor, goal.X);
    }

    /// <summary>
    /// Picks the stair for leaving height y. Going down it prefers a stair whose UpPos is at y, and
    /// going up one whose Down2Pos is at y. Failing that it takes any stair spanning y, and finally
    /// the last stair.
    /// </summary>
    HouseStair GetStair(int y, bool isUpPos)
    {
        foreach (var stair in Stairs)
        {
            if (isUpPos)
            {
                if (stair.UpPos.y == y)
                {
                    return stair;
                }
            }

            if (!isUpPos)
            {
                if (stair.Down2Pos.y == y)
                {
                    return stair;
                }
            }
        }

        foreach (var stair in Stairs)
        {
            if (stair.UpPos.y >= y && stair.Down2Pos.y <= y)
            {
                return stair;
            }
        }

        return Stairs[Stairs.Count - 1];
    }

    /// <summary>
    /// Recurses one stair per floor change and ends with end itself. It stops only when a stair
    /// endpoint reaches end.y, so stair endpoints must sit at floor heights. With stair A (Up 200,
    /// Down2 100) and B (Up 100, Down2 0), going from 200 to 0 gives A's UpPos, Down1Pos and
    /// Down2Pos, then B's three points, then end.
    /// </summary>
    List<Vector2Int> PathFind(Vector2Int start, Vector2Int end)
    {
        if (start.y == end.y)
        {
            return new List<Vector2Int> {end};
        }

        if (start.y > end.y)
        {
            var stair = GetStair(start.y, true);
            var path = new List<Vector2Int>();
            // UpPos is added only when it is not above the current height.
            if (stair.UpPos.y <= start.y)
            {
                path.Add(stair.UpPos);
            }
            path.Add(stair.Down1Pos);
            path.Add(stair.Down2Pos);
            path.AddRange(PathFind(stair.Down2Pos, end));
            return path;
        }
        else
        {
            var stair = GetStair(start.y, false);
            var path = new List<Vector2Int> {stair.Down2Pos, stair.Down1Pos, stair.UpPos};
            path.AddRange(PathFind(stair.UpPos, end));
            return path;
        }
    }
}
