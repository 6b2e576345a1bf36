using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One set between two teams of champions. It is built and given its picks on the main thread,
/// then stepped with RunFrame (on any thread) until IsEnd; all randomness comes from Random.
/// </summary>
public class Game
{
    public int Frame { get; private set; }
    public readonly GameConfig Config;
    public readonly IRandomInterface Random;
    public readonly int PlayerCount;
    public readonly int Set;
    public readonly TeamInfo BlueTeam;
    public readonly TeamInfo RedTeam;
    public readonly bool LogEvent;

    // Scores count kills made by each team.
    public int BlueScore;
    public int RedScore;
    // Far in the past, so no combo rule waits on an ult before the first one.
    public int BlueLastUlt = -100000;
    public int RedLastUlt = -100000;
    public List<string> BlueBan = new();
    public List<string> RedBan = new();
    public Strategy BlueStrategy { get; private set; }
    public Strategy RedStrategy { get; private set; }

    public bool IsEnd { get; private set; }
    public bool IsOvertime { get; private set; }
    public bool IsSuddenDeath { get; private set; }

    private int NextName;
    private readonly List<Entity> All = new();
    private readonly List<Entity> Live = new();
    private readonly List<Champion> Champions = new();
    // Spawns and events made before the first frame go into frame 0.
    private GameFrameData Current = new();

    public Game(int playerCount, int set, GameConfig config, TeamInfo blueTeam, TeamInfo redTeam, IRandomInterface random, bool logEvent = true, Strategy blueStrategy = default, Strategy redStrategy = default)
    {
        PlayerCount = playerCount;
        Set = set;
        Config = config;
        BlueTeam = blueTeam;
        RedTeam = redTeam;
        Random = random;
        LogEvent = logEvent;
        BlueStrategy = blueStrategy;
        RedStrategy = redStrategy;
    }

    public int AllocName() => NextName++;

    public void AddEvent(EntityEvent e) => Current.EntityEvents.Add(e);

    public void AddEntity(Entity e)
    {
        All.Add(e);
        Live.Add(e);
        Current.Spawned.Add(e);
    }

    /// <summary>
    /// Views are dropped after EndFrame; a second removal keeps the first frame.
    /// </summary>
    public void RemoveEntity(Entity e)
    {
        if (Live.Remove(e)) e.EndFrame = Frame;
    }

    /// <summary>
    /// Entities still in the game, dead champions included; ignored ones are left out.
    /// </summary>
    public List<T> GetAllLiveEntity<T>(System.Func<T, bool> pred) where T : Entity => Live.OfType<T>().Where(e => !e.Ignored && pred(e)).ToList();

    public List<T> GetAllEntity<T>(System.Func<T, bool> pred) where T : Entity => All.OfType<T>().Where(pred).ToList();

    public T GetEntity<T>(int name) where T : Entity => All.Find(e => e.Name == name) as T;

    /// <summary>
    /// Only the picked champions, in pick order; linked copies are not among them.
    /// </summary>
    public List<Champion> FindChampions(System.Func<Champion, bool> pred) => Champions.Where(pred).ToList();

    public List<T> FindChampions<T>(System.Func<T, bool> pred) where T : Champion => Champions.OfType<T>().Where(pred).ToList();

    /// <summary>
    /// Without a patch, the champion takes the current one from the store. Returns its entity id.
    /// </summary>
    public int AddChampion(string name, TeamType team, Athlete athlete, bool isLastSet = false, bool isChange = false, PatchData patch = null)
    {
        var champ = Config.GetEntity<ChampionInfo>(name).Create(this, team, patch ?? Store.Global.Get<ChampionPatch>(0).GetPatch(name));
        champ.SetAthlete(new AthleteMatch(athlete), isLastSet, isChange);
        AddEntity(champ);
        Champions.Add(champ);
        return champ.Name;
    }

    public Strategy GetStrategy(Targetable t) => t.Team == TeamType.Blue ? BlueStrategy : RedStrategy;

    public int GetLastUlt(Targetable t) => t.Team == TeamType.Blue ? BlueLastUlt : RedLastUlt;

    /// <summary>
    /// Ult waits were drawn when the champions were made, so they are drawn again for the new
    /// strategies.
    /// </summary>
    public void SetStrategy(Strategy blue, Strategy red)
    {
        BlueStrategy = blue;
        RedStrategy = red;
        foreach (var a in Live.OfType<Actionable>())
        {
            foreach (var action in a.Actions)
            {
                action.SetUltWait();
            }
        }
    }

    public Vector2Int GetRespawnPosition(TeamType team)
    {
        var s = team == TeamType.Blue ? Config.Setting.BlueSpawn : Config.Setting.RedSpawn;
        return new Vector2Int(Random.Range(s.X, s.X + s.Width), Random.Range(s.Y, s.Y + s.Height));
    }

    /// <summary>
    /// Next point on the rings of the given range around the goals; the strategy's ally distance
    /// is taken from the middle of self's living allies.
    /// </summary>
    public List<Vector2Int> FindPath(Actionable self, List<Targetable> goals, int range, TeamType team, SideType side)
    {
        var allies = self.Allies;
        var mid = self.Position;
        if (allies.Count > 0)
        {
            mid = new Vector2Int(allies.Sum(a => a.Position.x) / allies.Count, allies.Sum(a => a.Position.y) / allies.Count);
        }

        var s = Config.Setting;
        var finder = new PathFinderInt(s.Width, s.Height, self.Position, s.Radius, team, side, GetStrategy(self).Distance, mid);
        foreach (var goal in goals)
        {
            finder.AddGoal(new Goal { Center = goal.Position, From = range });
        }

        return finder.Find();
    }

    /// <summary>
    /// Plays one frame and returns what it spawned and raised. Passives start on frame 0. Game
    /// time ends at GameLength if a team leads; a tie plays 10 seconds of overtime, then sudden
    /// death until the next kill, for at most one more game length (a tie there goes to red).
    /// </summary>
    public GameFrameData RunFrame()
    {
        if (Frame == 0)
        {
            foreach (var c in Champions)
            {
                c.RunPassive();
            }
        }

        // Entities added during the frame start on the next one; removed ones stop at once.
        var entities = new List<Entity>(Live);
        foreach (var c in entities.OfType<Champion>())
        {
            c.HandleRespawn();
        }
        foreach (var e in entities)
        {
            if (Live.Contains(e)) e.Run();
        }
        foreach (var t in entities.OfType<Targetable>())
        {
            if (Live.Contains(t)) t.RunState();
        }

        var s = Config.Setting;
        var over = Frame - s.GameLength;
        var decided = BlueScore != RedScore;
        IsOvertime |= over > 0;
        IsEnd = (over == 0 || over >= s.FramePerSecond * 10) && decided || over >= s.FramePerSecond * 10 + s.GameLength;
        IsSuddenDeath |= over >= s.FramePerSecond * 10 && !IsEnd;

        // A champion sends its stat as its Run starts, before the frame's later hits and kills;
        // the last frame sends them once more, so the views end on the stats the game keeps.
        if (IsEnd && LogEvent)
        {
            foreach (var c in Champions)
            {
                AddEvent(new MatchStatEvent(c.Name, Frame, c.Athlete.ID, c.Stat.Stat));
            }
        }

        var data = Current;
        data.IsLast = IsEnd;
        Current = new GameFrameData();
        Frame++;
        return data;
    }

    /// <summary>
    /// Stores the set's record and publishes its events; main thread only.
    /// </summary>
    public GameStat SaveStat(MatchSchedule match, TeamType winTeam, int blueScore, int redScore, List<AthleteMatchStat> stats)
    {
        var blue = FindChampions(c => c.Team == TeamType.Blue);
        var red = FindChampions(c => c.Team == TeamType.Red);
        var stat = new GameStat
        {
            ScheduleID = match.ID,
            Season = match.Date.Season,
            Day = match.Date.Day,
            Set = Set,
            BlueTeamID = BlueTeam.ID,
            RedTeamID = RedTeam.ID,
            BlueScore = blueScore,
            RedScore = redScore,
            WinTeam = winTeam,
            BlueBan = BlueBan,
            RedBan = RedBan,
            BluePick = blue.Select(c => c.ID).ToList(),
            RedPick = red.Select(c => c.ID).ToList(),
            ChampStat = stats,
            IsOvertime = IsOvertime,
            IsSuddenDeath = IsSuddenDeath,
        };
        Store.Global.Add(stat);
        Store.Global.QuerySingle<CompetitionChampionStat>(s => s.Competition == match.Competition)?.Add(stat);
        stat.SendEvent(Config, blue, red);
        return stat;
    }
}
