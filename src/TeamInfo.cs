/*
 * Holds a team's roster and strategy, derives ratings and salary sums from its athletes, and
 * applies daily and seasonal roster changes. AddAthlete and RemoveAthlete keep each athlete's team
 * link, order, competition entry and Store record in step. A team with ID 0 skips the daily,
 * seasonal and strategy updates, puts new athletes in the academy and shows NameKey untranslated.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

[Serializable]
public class TeamInfo : Savable
{
    public string NameKey;
    public int Symbol;
    public int Hair;
    [ReferenceList]
    public List<Athlete> Athletes = new List<Athlete>();
    public Strategy Strategy;
    /// <summary>
    /// Floor of the mean Attack of first-team athletes only; 70 and 71 give 70. It returns 0 when
    /// there is no first team.
    /// </summary>
    public int Attack
    {
        get
        {
            var first = Athletes.Where((a) => a.Belong == AthleteBelong.FirstTeam).ToList();
            if (first.Count == 0)
                return 0;
            return Mathf.FloorToInt((float)first.Average((a) => a.Attack));
        }
    }
    public int Defence
    {
        get
        {
            var first = Athletes.Where((a) => a.Belong == AthleteBelong.FirstTeam).ToList();
            if (first.Count == 0)
                return 0;
            return Mathf.FloorToInt((float)first.Average((a) => a.Defence));
        }
    }
    public string Name => ID == 0 ? NameKey : I18n.Info.Table.Get(NameKey);
    public int NextSalary => Athletes.Sum((a) => a.NextSalary);
    /// <summary>
    /// A tournament this season that lists the team takes priority over a league. Null means the
    /// team is in neither.
    /// </summary>
    public Competition Participating
    {
        get
        {
            var now = Store.Global.Get<TodayData>().Time;
            var par = Store.Global.QuerySingle<Competition>((t) => t is League && now.Season == t.Season && t.Teams.Contains(this));
            return Store.Global.QuerySingle<Competition>((t) => t is Tournament&& now.Season == t.Season && t.Teams.Contains(this)) ?? par;
        }
    }
    /// <summary>
    /// Integer mean over the whole roster. An empty roster gives 0 rather than dividing by zero.
    /// </summary>
    public int AthleteLevel => Athletes.Count == 0 ? 0 : Athletes.Sum((a) => a.StatSum) / Athletes.Count;
    public int Value => Athletes.Sum((a) => a.Salary);
    /// <summary>
    /// Each StatSum is divided by 6 before summing, so remainders are dropped per athlete.
    /// </summary>
    public int Stat => Athletes.Sum((a) => a.StatSum / 6);

    /// <summary>
    /// Detaches the athlete from its old team first, then takes the smallest unused Order; existing
    /// orders 0, 1 and 3 give 2.
    /// </summary>
    public void AddAthlete(Athlete athlete)
    {
        if (athlete.Team != null)
            athlete.Team.RemoveAthlete(athlete);
        athlete.Team = this;
        athlete.MarkStatHistory();
        var order = 0;
        while (Athletes.Any((a) => a.Order == order))
            order++;
        athlete.Order = order;
        if (ID == 0)
            athlete.Belong = AthleteBelong.Academy;
        else
            athlete.Belong = AthleteBelong.FirstTeam;
        Athletes.Add(athlete);
    }

    /// <summary>
    /// The athlete is also pulled from the current competition, and its name is released if its old
    /// team's ID is non-zero. It is then deleted from the Store.
    /// </summary>
    public void RemoveAthlete(Athlete athlete)
    {
        Athletes.Remove(athlete);
        if (Participating != null)
            Participating.RemovePlayer(athlete);
        if (athlete.Team != null && athlete.Team.ID != 0)
            Store.Global.Get<TodayData>().UnpublishName(athlete.Name);
        athlete.Team = null;
        athlete.StatHistory.Clear();
        Store.Global.Delete(athlete);
    }

    public void ProcessDay()
    {
        if (ID == 0)
            return;
        var today = Store.Global.Get<TodayData>();
        // On the day equal to AfterStart, a swap happens half of the time.
        if (today.AfterStart == today.Time.Day && UnityEngine.Random.Range(0f, 1f) <= 0.5f)
            ChangeMember();
        // Roles follow list position, so the roster needs at least PlayerCount athletes.
        for (var i = 0; i < today.PlayerCount; i++)
            Athletes[i].Belong = AthleteBelong.FirstTeam;
        for (var i = today.PlayerCount; i < Athletes.Count; i++)
            Athletes[i].Belong = AthleteBelong.Academy;
        // Falls back to the config team whose symbol matches the stored TeamInfo.
        var team = Store.Global.Config.FindTeam(NameKey);
        if (team == null)
            team = Store.Global.Config.FindTeamBySymbol(Store.Global.Get<TeamInfo>().Symbol);
        foreach (var athlete in Athletes)
            Store.Global.Get<AIGrowthData>().AdjustAthlete(team.TeamStatLevel, athlete);
    }

    void ChangeMember()
    {
        var team = Store.Global.Config.FindTeam(NameKey);
        if (team == null)
            team = Store.Global.Config.FindTeamBySymbol(Store.Global.Get<TeamInfo>().Symbol);
        // The replacement is appended at the end of the list, so ProcessDay counts it as first
        // team only if the roster is short.
        var athlete = Athletes.RandomSelect(new UnityRandom());
        RemoveAthlete(athlete);
        var next = team.CreateAthlete();
        Store.Global.Get<AIGrowthData>().Adjust(next, Athletes);
        AddAthlete(next);
    }

    public void ResetStrategy()
    {
        if (ID == 0)
            return;
        Strategy = new Strategy();
        // The value is the competition level minus one, using Pro when the team plays nowhere.
        // Hard adds 1 and Unfair adds 3.
        var level = (int)(Participating?.Info.Level ?? (int)LeagueLevel.Pro) - 1;
        var plus = Store.Global.Get<GamePlusData>();
        if (plus != null)
        {
            if (plus.Difficulty == GameDifficulty.Hard)
                level++;
            if (plus.Difficulty == GameDifficulty.Unfair)
                level += 3;
        }
        // Above 0 sets Timing, above 1 sets Combo and above 2 sets Distance, each to enum value 0,
        // 1 or 2. A level of 2 leaves Distance at its default.
        if (level > 0)
            Strategy.Timing = (StrategyUltTiming)UnityEngine.Random.Range(0, 3);
        if (level > 1)
            Strategy.Combo = (StrategyUltCombo)UnityEngine.Random.Range(0, 3);
        if (level > 2)
            Strategy.Distance = (StrategyAllyDistance)UnityEngine.Random.Range(0, 3);
    }

    public void ProcessSeason()
    {
        if (ID == 0)
            return;
        ChangeMember();
        ResetStrategy();
    }
}
