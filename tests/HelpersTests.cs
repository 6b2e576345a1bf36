/*
 * Covers three helpers: seeded RandomWrapper draws, a coroutine waiting on a project Task that is
 * resolved from another thread, and EventHandler.Publish passing a game result to its subscribers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Drives the engine loop and sets Store.Global, so it runs in the collection that runs alone.
[Collection("Store.Global")]
public class HelpersTests
{
    class Host : MonoBehaviour { }

    [Fact]
    public void RandomWrapperWithOneSeedGivesOneSequence()
    {
        // Each seed yields 100 values, alternating an integer in [0, 10) with a float in [0, 1),
        // so both overloads enter the comparison.
        List<float> Draw(int seed)
        {
            var rnd = new RandomWrapper(seed);
            var list = new List<float>();
            for (int i = 0; i < 50; i++)
            {
                int n = rnd.Range(0, 10);
                Assert.InRange(n, 0, 9);
                list.Add(n);
                list.Add(rnd.Range(0f, 1f));
            }
            return list;
        }

        Assert.Equal(Draw(7), Draw(7));
        Assert.NotEqual(Draw(7), Draw(8));
    }

    [Fact]
    public void CoroutineWaitingOnTaskResumesOnceResolvedFromAnotherThread()
    {
        var task = new Task<int>();
        int got = -1;
        IEnumerator Wait()
        {
            yield return task;
            got = task.Result;
        }
        var host = new GameObject("host");
        host.AddComponent<Host>().StartCoroutine(Wait());

        // Half a second of frames passes with the task unresolved, so the coroutine must still be
        // waiting.
        Engine.Run(0.5f);
        Assert.Equal(-1, got);

        var worker = new System.Threading.Thread(() => task.Resolve(42));
        worker.Start();
        worker.Join();
        // A single frame after the worker has resolved the task must be enough for the coroutine
        // to resume.
        Engine.Frame();
        Assert.Equal(42, got);
        // Object.Destroy takes effect at the end of a frame, so one more frame removes the host
        // before the next test.
        Object.Destroy(host);
        Engine.Frame();
    }

    [Fact]
    public void PublishedEventReachesItsSubscribers()
    {
        // Store.Global is swapped for a store holding only EventData and restored in finally, so
        // the counters start empty and other tests keep their store.
        var saved = Store.Global;
        try
        {
            Store.Global = new Store();
            Store.Global.Add(new EventData());
            EventHandler.Publish(new GameResultEvent { MyKill = 12, EnemyKill = 3 });

            var data = Store.Global.Get<EventData>(0);
            // EndingStatistics.CheckGameResult and AchievementChecker.CheckGameResult both ran.
            Assert.Equal(1, data.GetInt("Ending/Win"));
            Assert.Equal(12, data.GetInt("Achievement/Kill"));
        }
        finally
        {
            Store.Global = saved;
        }
    }
}
