/*
 * Keeps a season's standings for a competition: one MatchResult per team and one PlayerResult per
 * athlete. Init creates these entries, and the apply methods update them as matches finish.
 * ApplyMatchResult records wins, sets, kills and deaths, then grants gold and materials into the
 * global store. Ranks are computed by counting the entries that compare above the given one, so
 * tied entries share a rank. Init must run once after Teams is set, as CreateCompetition does,
 * because it appends without clearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary> 試合結果 </summary>
[Serializable]
public class Competition : Savable
{
    [Reference]
    public CompetitionInfo Info;

    [ReferenceList]
    public List<TeamInfo> Teams;
    public int Season;
    public bool IsEnd;
    public bool PlayResult;
    public int EndDay;
    public TeamInfo Winner;
    public TeamInfo Second;

    public List<MatchResult> MatchResults = new List<MatchResult>();
    public List<PlayerResult> PlayerResults = new List<PlayerResult>();

    public PlayerResult GetPlayerResult(Athlete athlete)
    {
        // An athlete who is not yet tracked gets a new entry here. As a result, a rank query can
        // add an entry to PlayerResults.
        var r = PlayerResults.Find(p => p.Athlete == athlete);
        if (r == null)
        {
            r = new PlayerResult { Athlete = athlete };
            PlayerResults.Add(r);
        }
        return r;
    }
    public MatchResult GetMatchResult(TeamInfo team)
    {
        // Teams are matched by NameKey rather than ID, and the result is null when no entry has
        // that key.
        return MatchResults.Find(r => r.Name == team.NameKey);
    }

    public virtual int GetRank(TeamInfo team)
    {
        var result = MatchResults.Find(m => m.Name == team.NameKey);
        // The rank is 1 plus the number of teams whose CompareTo returns 1 against this team. If
        // two teams compare that way, the rank is 3.
        return 1 + MatchResults.Count(m => m.CompareTo(result) == 1);
    }

    public int GetKillRank(Athlete athlete)
    {
        var result = GetPlayerResult(athlete);
        var comparer = new KillCompare();
        return 1 + PlayerResults.Count(r => comparer.Compare(r, result) == 1);
    }

    public int GetAssistRank(Athlete athlete)
    {
        var result = GetPlayerResult(athlete);
        var comparer = new AssistCompare();
        return 1 + PlayerResults.Count(r => comparer.Compare(r, result) == 1);
    }

    /// <summary>
    /// Sorted copy of PlayerResults. isDesc keeps the comparer's own order (fewest kills first), so
    /// the best player is last, as the history view reads it; false gives the best first.
    /// </summary>
    public List<PlayerResult> GetKillRankList(bool isDesc) => GetRankList(new KillCompare(), isDesc);

    public List<PlayerResult> GetAssistRankList(bool isDesc) => GetRankList(new AssistCompare(), isDesc);

    private List<PlayerResult> GetRankList(IComparer<PlayerResult> comparer, bool isDesc)
    {
        // The sort works on a copy, so the order of PlayerResults itself is left unchanged.
        var results = new List<PlayerResult>(PlayerResults);
        results.Sort(comparer);
        if (!isDesc)
            results.Reverse();
        return results;
    }
    
    /// 初期化
    public virtual void Init()
    {
        foreach (var team in Teams)
        {
            MatchResults.Add(new MatchResult
            {
                ID = team.ID,
                Name = team.NameKey,
                Win = 0,
                Lose = 0,
                WinSet = 0,
                LoseSet = 0,
            });
            foreach (var athlete in team.Athletes)
            {
                PlayerResults.Add(new PlayerResult
                {
                    Athlete = athlete,
                    Kill = 0,
                    Death = 0,
                    Assist = 0,
                    Deal = 0,
                    Heal = 0,
                    Tank = 0,
                });
            }
        }    
    }

    /// スケジュール作成
    public virtual List<MatchSchedule> CreateSchedule()
    {
        // The base class has no schedule and returns an empty list.
        return new List<MatchSchedule>();
    }

    public virtual void ApplyMatchResult(MatchSchedule schedule, int blueScore, int redScore, int blueKill, int redKill)
    {
        // Stats are recorded before the gold is granted.
        RecordMatchResult(schedule, blueScore, redScore, blueKill, redKill);
        AddGold(schedule);
    }
 
    /// 結果適用
    protected void RecordMatchResult(MatchSchedule schedule, int blueScore, int redScore, int blueKill, int redKill)
    {
        MatchResult blueTeam = MatchResults.Find(team => team.Name == schedule.BlueTeam.NameKey);
        MatchResult redTeam = MatchResults.Find(team => team.Name == schedule.RedTeam.NameKey);
        // Any score where blue is not strictly ahead counts as a red win, and this includes equal
        // scores.
        if (blueScore > redScore)
        {
            blueTeam.Win++;
            redTeam.Lose++;
        }
        else
        {
            blueTeam.Lose++;
            redTeam.Win++;
        }
        // Sets add up from the scores. A 3-1 result gives blue WinSet +3 and LoseSet +1, and gives
        // red WinSet +1 and LoseSet +3.
        blueTeam.WinSet += blueScore;
        blueTeam.LoseSet += redScore;
        redTeam.WinSet += redScore;
        redTeam.LoseSet += blueScore;

        // Each team's deaths are taken as the opposing team's kills.
        blueTeam.Kill += blueKill;
        blueTeam.Death += redKill;
        redTeam.Kill += redKill;
        redTeam.Death += blueKill;
    }

    /// 金額適用
    protected virtual void AddGold(MatchSchedule schedule)
    {
        // Rewards are granted only when either side has ID 0.
        if (schedule.BlueTeam.ID == 0 || schedule.RedTeam.ID == 0)
        {
            Store.Global.Get<TodayData>().Gold += Info.GoldBase;
            // LastGetGold is overwritten rather than added to, so it holds only the latest grant.
            Store.Global.Get<KeepData>().LastGetGold = Info.GoldBase;
            
            AddMaterials(Info.MaterialBase);
        }
    }
    
    protected void AddMaterials(int countSum)
    {
        var keep = Store.Global.Get<KeepData>();
        // A fresh array replaces the previous record. Each of countSum units then goes to a random
        // slot from 0 to 3, because the integer Range excludes its maximum. With countSum 5 the
        // result could be {2,0,1,2}, and the slots always sum to countSum.
        keep.LastGetMaterials = new int[4];
        for (var i = 0; i < countSum; i++)
        {
            keep.LastGetMaterials[UnityEngine.Random.Range(0, 4)]++;
        }
        for (var i = 0; i < 4; i++)
        {
            // The rolled counts are added onto today's material totals slot by slot.
            Store.Global.Get<TodayData>().Materials[i] += keep.LastGetMaterials[i];
        }
    }
    
    /// プレイヤー結果適用
    public virtual void ApplyPlayerResult(Game game, MatchStat stat, Athlete athlete)
    {
        var r = PlayerResults.Find(p => p.Athlete == athlete);
        if (r == null)
        {
            r = new PlayerResult { Athlete = athlete };
            PlayerResults.Add(r);
        }
        // The same stat is added both to this competition's totals and to the athlete's own
        // Result.
        r.Add(stat);
        athlete.Result.Add(stat);
    }

    /// プレイヤー削除
    public virtual void RemovePlayer(Athlete athlete)
    {
    }
}
