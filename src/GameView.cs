/*
 * Plays back a match from GameRunner. Run starts a coroutine that takes one GameFrameData per
 * tick, creates views for spawned entities, passes each event to the handlers registered under its
 * type name, destroys expired views and updates the timer. Views subscribe through the Subscribe
 * overloads, optionally filtered by entity id. Init must set the Game before Run, and ResetAll
 * removes every subscription and view.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class GameView : MonoBehaviour
{
    public delegate void EventHandler<T>(T context) where T : EntityEvent;

    public delegate bool Predicate<T>(T context) where T : EntityEvent;

    /// <summary>
    /// Keyed by the simple type name, and HandleEvent looks up the event's runtime type name, so a
    /// handler subscribed to a base event type does not receive derived events.
    /// </summary>
    private readonly Dictionary<string, List<EventHandler<EntityEvent>>> Handlers =
        new Dictionary<string, List<EventHandler<EntityEvent>>>();

    /// <summary>
    /// Frames of the player team's kills, cleared at the start of each Run.
    /// </summary>
    private readonly List<int> Kills = new List<int>();
    public MatchHandler Handler;

    public Text RemainTime;

    public Config Config;

    public bool IsPlay = false;
    private Game Game;
    private List<GameObject> EntityViews = new List<GameObject>();
    private IEnumerator Playing;
    public int NowFrame = 0;
    
    public float PlaySpeed = 1f;

    /// <summary>
    /// Red when the red team's ID is 0; otherwise, including a null RedTeam, Blue.
    /// </summary>
    public TeamType PlayerTeam => Game.RedTeam?.ID == 0 ? TeamType.Red : TeamType.Blue;

    public GameObject GetChampionView(int id) => EntityViews.Find(v => v.GetComponent<EntityView>().Info.Name == id);
    public List<GameObject> GetViewByTeam(TeamType team) => EntityViews.FindAll(v => v.GetComponent<EntityView>().Info is Targetable t && t.Team == team);
    /// <summary>
    /// The wrapper runs the predicate first, then skips the call if the handler's target is a
    /// MonoBehaviour Unity has destroyed, so handlers of removed views stay registered but do
    /// nothing until ResetAll.
    /// </summary>
    public void Subscribe<T>(Predicate<T> pred, EventHandler<T> handler) where T : EntityEvent
    {
        void f(EntityEvent context)
        {
            if (!pred(context as T))
            {
                return;
            }

            if (handler.Target is MonoBehaviour && !((MonoBehaviour) handler.Target))
            {
                return;
            }

            handler(context as T);
        }

        if (!Handlers.ContainsKey(typeof(T).Name))
        {
            Handlers.Add(typeof(T).Name, new List<EventHandler<EntityEvent>>());
        }

        Handlers[typeof(T).Name].Add(f);
    }

    public void Subscribe<T>(int id, EventHandler<T> handler) where T : EntityEvent
    {
        Subscribe<T>(e => e.Entity == id, handler);
    }

    public void Subscribe<T>(EventHandler<T> handler) where T : EntityEvent
    {
        Subscribe<T>(e => true, handler);
    }


    public void ResetAll()
    {
        Handlers.Clear();
        foreach (GameObject entityView in EntityViews)
        {
            Destroy(entityView);
        }

        EntityViews.Clear();
        IsPlay = false;
    }

    public void Init(Game game)
    {
        Game = game;
    }

    private void CheckKillAchievement(KillEvent e)
    {
        if (e.Team != PlayerTeam)
        {
            return;
        }

        Kills.Add(e.Frame);
        
        // Example at 30 frames per second: kills at frames 100, 150 and 185 span 85 ≤ 90, a
        // triple. A fourth kill at 190 counts as a triple again (150 to 190) and as a quadra (90 ≤
        // 120).
        if (Kills.Count >= 3)
        {
            var list = Kills.Skip(Kills.Count - 3).ToList();
            if (list[list.Count - 1] - list[0] <= Config.Game.Setting.FramePerSecond * 3)
            {
                SteamworksHandler.AddStatInt("TripleKill", 1);
                SteamworksHandler.SetAchievement("28_KILL_ALL3");
            }
        }

        if (Kills.Count >= 4)
        {
            var list = Kills.Skip(Kills.Count - 4).ToList();
            if (list[list.Count - 1] - list[0] <= Config.Game.Setting.FramePerSecond * 4)
            {
                SteamworksHandler.AddStatInt("QuadraKill", 1);
                SteamworksHandler.SetAchievement("28_KILL_ALL4");
            }
        }
    }

    public void Run()
    {
        if (Game.BlueTeam != null && Game.RedTeam != null)
        {
            // Logs the result against the network of the team whose ID is not 0.
            Banpick.BanpickUtil.LogWinLose(
                Store.Global.GetNetwork(Game.BlueTeam.ID == 0 ? Game.RedTeam.ID : Game.BlueTeam.ID), Game);
        }

        Kills.Clear();
        var frames = GameRunner.RunGame(Game);
        // Each Run adds these handlers again, so without ResetAll in between they fire once per
        // Run call.
        Subscribe<RespawnEvent>(e =>
        {
            var obj = GetChampionView(e.Entity);
            StartCoroutine(RespawnRoutine(obj, e));
        });
        Subscribe<KillEvent>(CheckKillAchievement);

        Playing = ViewRoutine(frames);
        StartCoroutine(Playing);
    }

    protected IEnumerator RespawnRoutine(GameObject obj, RespawnEvent e)
    {
        var effect = Instantiate(Config.GetEffect("SpawnEffect"));
        effect.transform.SetParent(transform);
        effect.transform.localPosition = new Vector3(e.Position.x, e.Position.y);
        yield return new WaitForSeconds(0.3f);
        obj.GetComponent<ChampionView>().HandleRespawn(e);
    }

    public void HandleEvent(EntityEvent context)
    {
        if (!Handlers.ContainsKey(context.GetType().Name))
        {
            return;
        }

        var handler = Handlers[context.GetType().Name];

        foreach (var h in Handlers[context.GetType().Name])
        {
            h(context);
        }
    }

    /// <summary>
    /// Real seconds per simulated frame: at 30 frames per second and PlaySpeed 2 it is 1/60 s. It
    /// is read every frame, so speed changes apply from the next frame.
    /// </summary>
    public float FrameSec => 1f / Game.Config.Setting.FramePerSecond / PlaySpeed;

    protected IEnumerator ViewRoutine(ConcurrentQueue<GameFrameData> frames)
    {
        // Time owed: each frame adds FrameSec and the loop below subtracts elapsed time, so any
        // overshoot carries into the next frame and the average pace holds.
        var wait = 0f;
        for (var frame = 0;; frame++)
        {
            NowFrame = frame;
            wait += FrameSec;
            GameFrameData now;
            while (!frames.TryDequeue(out now))
            {
                yield return null;
            }

            foreach (var entity in now.Spawned)
            {
                // If no ViewInfo matches the entity ID, Find returns null and reading ViewPrefab
                // throws.
                var view = Instantiate(
                    Config.ViewInfo.Find(v => v.Name == entity.ID)
                        .ViewPrefab);
                EntityViews.Add(view);
                view.transform.SetParent(transform);
                // Views are created and subscribed before this frame's events are dispatched, so a
                // view receives events raised on its spawn frame.
                view.GetComponent<EntityView>().Init(this, entity);
            }

            foreach (var context in now.EntityEvents)
            {
                HandleEvent(context);
            }

            // Expiry runs after dispatch, so a view still gets its final frame's events; one with
            // EndFrame 10 is removed at frame 10.
            var list = EntityViews.FindAll(e => e.GetComponent<EntityView>().Info.EndFrame <= frame);
            EntityViews = EntityViews.Where(e => e.GetComponent<EntityView>().Info.EndFrame > frame).ToList();
            foreach (var view in list)
            {
                Destroy(view);
            }

            if (RemainTime && frame <= Game.Config.Setting.GameLength)
            {
                // Example: GameLength 1800, frame 900, 30 frames per second at speed 1 gives 30
                // seconds; at speed 2 it shows 15.
                var seconds = (Game.Config.Setting.GameLength - frame) * FrameSec;
                RemainTime.text = $": {Mathf.FloorToInt(seconds)}";
            }

            if (Handler)
            {
                Handler.HandleFrame(frame);
            }

            // While paused, wait is not reduced, so there is no catch-up on resume.
            while (!IsPlay)
            {
                yield return null;
            }

            if (frame == 0)
            {
                yield return new WaitForSeconds(1);
            }

            while (wait > 0)
            {
                yield return null;
                wait -= Time.deltaTime;
            }

            // The loop only ends on a frame marked IsLast, after that frame has been shown and
            // paced.
            if (now.IsLast)
            {
                break;
            }
        }

        if (Handler)
        {
            Handler.EndMatch();
        }
    }

    public void Stop()
    {
        StopCoroutine(Playing);
    }

    public void Swap(int id1, Athlete athlete1, int id2, Athlete athlete2)
    {
        var champ1 = Game.GetEntity<Champion>(id1);
        var champ2 = Game.GetEntity<Champion>(id2);

        // Both states are read before either SetAthlete call, so each champion takes the other's
        // athlete and the other's original IsLastSet and IsChange flags.
        var s1 = champ1.FindState<AthleteBuffState>();
        var s2 = champ2.FindState<AthleteBuffState>();

        champ1.SetAthlete(new AthleteMatch(athlete2), s2.IsLastSet, s2.IsChange);
        champ2.SetAthlete(new AthleteMatch(athlete1), s1.IsLastSet, s1.IsChange);
    }
}
