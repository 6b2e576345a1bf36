/*
 * Runs match simulations on two background threads and returns their results to Unity's main
 * thread. Schedule jobs and background random matches go through In to one worker. Player games
 * and ban-pick searches go through PlayerIn to another. Update drains the result queues each
 * frame, updating schedules, networks and patch data. The static entry points use the single
 * instance, so Awake must have run first.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Collections.Concurrent;

public class GameRunner : MonoBehaviour {

    public Config Config;


	/// <summary>
	/// Single live instance; later copies destroy themselves in Awake.
	/// </summary>
	private static GameRunner Instance;
	private Thread Worker;
    private Thread PlayerWorker;

    /// <summary>
    /// Schedule worker input, holding GameJob items and background PlayerGameJob items.
    /// </summary>
    private readonly BlockingCollection<IRunJob> In = new BlockingCollection<IRunJob>();
    private readonly BlockingCollection<IRunJob> PlayerIn = new BlockingCollection<IRunJob>();

    private readonly ConcurrentQueue<GameJobResult> Out = new ConcurrentQueue<GameJobResult>();
    private readonly ConcurrentQueue<ScheduleProgressResult> ProgressOut = new ConcurrentQueue<ScheduleProgressResult>();
    /// <summary>
    /// Games from background random matches, waiting to update networks and patch data on the main
    /// thread.
    /// </summary>
    private readonly ConcurrentQueue<Game> RandomOut = new ConcurrentQueue<Game>();


    /// <summary>
    /// When false, only the player worker runs: there is no schedule worker, no coroutine and no
    /// random matches.
    /// </summary>
    public bool IsRunSchedule = true;

	private void Awake() {
		if (Instance != null) {
			Destroy(this.gameObject);
			return;
		}

		Instance = this;

		DontDestroyOnLoad(gameObject);

        PlayerWorker = new Thread(this.RunPlayer);
        PlayerWorker.Start();

        if (this.IsRunSchedule) {
            Worker = new Thread(Run);
            Worker.Start();

            StartCoroutine(GameRoutine());
        }
	}

	private void OnDestroy() {
		if (Worker != null) {
			// Both threads loop forever on blocking takes, so they are aborted when the runner
			// goes away.
			Worker.Abort();
		}

        if (PlayerWorker != null) {
            PlayerWorker.Abort();
        }
    }

	private void Run() {
		while (true) { 
            try {
                var job = this.In.Take();

                // A PlayerGameJob arriving here is a background random match, not a player game.
                if (job is PlayerGameJob playerGame) {
                    this.RunRandomIn(playerGame);
                    continue;
                }

                if (job is GameJob gameJob) {
                    try {
                        // Progress updates go to ProgressOut while the match plays; a null result
                        // queues nothing.
                        var result = gameJob.Play(true, gameJob.Type, this.ProgressOut);
                        if (result == null) {
                            continue;
                        }



                        this.Out.Enqueue(result);
                    } catch (System.Exception ex) {
                        Debug.LogError($"run job in error : {ex}");

                        // On failure the task is resolved with its schedule, so the waiting
                        // coroutine can move on.
                        if (gameJob.Task != null) {
                            gameJob.Task.Resolve(gameJob.Schedule);
                        }
                    }
                }
            } catch (System.Exception ex) {
                // The outer catch keeps the worker looping after any error.
                Debug.LogError($"run error : {ex}");
            }
        }
	}

    private void RunRandomIn(PlayerGameJob job) {
        try {
            var today = Store.Global.Get<TodayData>(0);
            // Runs the job through MonteBanPick over today's patch, seeded with the job's seed,
            // then queues the finished game for the main thread.
            job.RunWithBanpick(new Banpick.MonteBanPick(job.Network, job.Game.Config,
                    today.Patch, new RandomWrapper(job.Seed), job.PlayerCount, 1500));
            RandomOut.Enqueue(job.Game);
           
        } catch (System.Exception ex) {
            Debug.LogError($"run random in error : {ex}");
        }
    }

    private void RunPlayer() {
        while (true) {
            var job = this.PlayerIn.Take();

            // Ban-pick searches and player games share this thread, so each job waits for the one
            // before it.
            if (job is BanpickJob banpickJob) {
                banpickJob.Run();
            }

            if (job is PlayerGameJob playerGame) {
                playerGame.Run();
            }
        }
    }

    /// <summary>
    /// Drains every result queue on the main thread, where Store and the schedules are changed.
    /// </summary>
    private void Update() { 
        while (this.Out.TryDequeue(out var job)) {
            try {
                job.Apply();
            } catch {
                // A failed apply still resolves the task, so its waiter is released.
                job.Task.Resolve(job.Schedule);
            }
        }

        while (this.RandomOut.TryDequeue(out var game)) {
            // Team ID 0 is the player's team, so the other side's ID belongs to the opponent; its
            // network is adjusted for the side it played on.
            var id = game.BlueTeam.ID == 0 ? game.RedTeam.ID : game.BlueTeam.ID;
            Store.Global.AdjustNetwork(id, game, game.BlueTeam.ID == 0 ? TeamType.Red : TeamType.Blue);
            Store.Global.Get<ChampionPatch>(0).ApplyMatchResult(game, true);
        }

        while (this.ProgressOut.TryDequeue(out var result)) {
            // Progress is copied only while the schedule is not flagged as playing.
            if (!result.Schedule.IsPlaying) {
                result.Schedule.Progress = result.Progress;
                result.Schedule.BlueScore = result.BlueScore;
                result.Schedule.RedScore = result.RedScore;
            }
        }


        // Keeps the schedule worker busy: whenever the queue is empty, one random match is queued
        // per frame.
        if (this.IsRunSchedule && this.In.Count == 0) {
            AddRandomGameTask();
        }
    }

    /// <summary>
    /// Each pass reruns the query for due matches of the current season that are not playing and do
    /// not involve the player's team. Due means an earlier day, or today once Run equals 1. With
    /// none found it polls again after a second; otherwise it queues them all at once and then
    /// waits on each task in turn.
    /// </summary>
    private IEnumerator GameRoutine() {
        while (true) {
            if (Store.Global == null) {
                yield return null;
                continue;
            }

            var today = Store.Global.Get<TodayData>(0);
            var playerTeam = Store.Global.Get<TeamInfo>(0);

            var schedules = Store.Global.Query<MatchSchedule>(m => m.Date.Season == today.Time.Season &&
                    (m.Date.Day < today.Time.Day || (m.Date.Day == today.Time.Day && today.Time.Run == 1)) && !m.IsPlaying &&
                    m.BlueTeam != playerTeam && m.RedTeam != playerTeam);

            if (schedules.Count == 0) {
                yield return new WaitForSeconds(1.0f);
            } else {
                var tasks = schedules.Select(p => RunSchedule(p)).ToList();
                foreach (var task in tasks) {
                    yield return task;
                }
            }
        }
    }

	/// <summary>
	/// Streams a player game's frames through the returned queue as the player worker produces
	/// them.
	/// </summary>
	public static ConcurrentQueue<GameFrameData> RunGame(Game game) {
		var queue = new ConcurrentQueue<GameFrameData>();

        Instance.PlayerIn.Add(new PlayerGameJob { Frames = queue, Game = game, PutFrame = true });

        return queue;
	}

    /// <summary>
    /// Queues a ban-pick search on the player worker; the returned task carries its string result.
    /// </summary>
    public static Task<string> RunBanpick(Banpick.IBanPick banpick, TeamType team, bool isPick) {
        var task = new Task<string>();
        var job = new BanpickJob {
                Banpick = banpick,
                Team = team,
                IsPick = isPick,
                Result = task,
            };

        Instance.PlayerIn.Add(job);

        return task;
    }

    /// <summary>
    /// Plays a game on the player worker without frames; the task delivers the finished Game.
    /// </summary>
    public static Task<Game> RunGameTask(Game game) {
        var queue = new ConcurrentQueue<GameFrameData>();
        var task = new Task<Game>();

        var job = new PlayerGameJob {
            Frames = queue,
            Game = game,
            EndTask = task,
            PutFrame = false,
        };

        Instance.PlayerIn.Add(job);
        return task;
    }

    /// <summary>
    /// Builds a random match between the player's team and another team, played in the background
    /// for its effect on networks and patch data. It returns without queueing anything until the
    /// store, the competition and a full roster exist.
    /// </summary>
    private void AddRandomGameTask() {
        if (Store.Global == null) {
            return;
        }

        var team = Store.Global.Get<TeamInfo>(0);
        if (team == null || team.Participating == null) {
            return;
        }

        var playerCount = Store.Global.Get<TodayData>(0).PlayerCount;

        if (team.Athletes.Count < playerCount) {
            return;
        }

        var teams = team.Participating.Teams.Where(t => t.ID != 0).ToList();
        // At level 4, teams from Worlds join the pool once today's day reaches AfterStart.
        if (team.Participating.Info.Level == 4 && Store.Global.Get<TodayData>(0).Time.Day >= Store.Global.Get<TodayData>(0).AfterStart) {
            teams.AddRange(Store.Global.Get<TodayData>(0).Worlds);
        }
        var blueTeam = team;
        var redTeam = teams.RandomSelect(new UnityRandom());
        var network = Store.Global.GetNetwork(redTeam.ID);

        // Random.Range on ints excludes the top, so this is a coin flip that swaps sides; the
        // network was already taken from the opponent.
        if (Random.Range(0, 2) == 0) {
            var tmp = blueTeam;
            blueTeam = redTeam;
            redTeam = tmp;
        }

        var seed = Random.Range(0, 1000000000);
        // Rerolls the red side until the two sides differ.
        while (blueTeam == redTeam) {
            redTeam = teams[Random.Range(0, teams.Count)];
        }


        var game = new Game(playerCount, 1, this.Config.Game, blueTeam, redTeam, new RandomWrapper(seed), false);

        var blues = blueTeam.Athletes.Take(playerCount).ToList();
        var reds = redTeam.Athletes.Take(playerCount).ToList();

        var job = new PlayerGameJob {
                Game = game,
                PutFrame = false,
                Network = network,
                Seed = seed,
                Blues = blues,
                Reds = reds,
                PlayerCount = playerCount,
            };

        Instance.In.Add(job);
    }

    /// <summary>
    /// Matches in the player's own competition play as Simulation, all others as Random.
    /// </summary>
    public static Task<MatchSchedule> RunSchedule(MatchSchedule schedule) {
        var competition = Store.Global.Get<TeamInfo>(0).Participating;
        var task = new Task<MatchSchedule>();

        var job = new GameJob {
                Type = competition == schedule.Competition ? GamePlayType.Simulation : GamePlayType.Random,
                Config = Instance.Config.Game,
                Schedule = schedule,
                Task = task,
                SeedRandom = new RandomWrapper(Random.Range(1, 10000000)),
                Patch = Store.Global.Get<TodayData>(0).Patch,
                BlueNetwork = Store.Global.GetNetwork(schedule.BlueTeam.ID),
                RedNetwork = Store.Global.GetNetwork(schedule.RedTeam.ID),
            };

        Instance.In.Add(job);

        return task;
    }

    /// <summary>
    /// Plays a schedule synchronously on the calling thread, with no task or progress reporting,
    /// and applies the result when there is one.
    /// </summary>
    public static void RunAutoSchedule(MatchSchedule schedule, bool useBanpick, GamePlayType type) {
        var job = new GameJob();
        job.Config = Instance.Config.Game;
        job.Schedule = schedule;
        job.SeedRandom = new RandomWrapper(Random.Range(1, 10000000));
        job.Patch = Store.Global.Get<TodayData>(0).Patch;
        job.BlueNetwork = Store.Global.GetNetwork(schedule.BlueTeam.ID);
        job.RedNetwork = Store.Global.GetNetwork(schedule.RedTeam.ID);

        var result = job.Play(useBanpick, type, null);
        if (result != null) {
            result.Apply();
        }
    }
}
