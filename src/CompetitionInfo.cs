/*
 * Holds a competition's settings and team list. It builds a new Competition for a given season
 * from them, calling Init before returning it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> マッチ情報 </summary>
[Serializable]
public class CompetitionInfo : Savable
{
    public string Name;
    public int Level;
    public int MaxFirstCount;
    public int GoldBase;
    public int MaterialBase;
    /// <summary> バンピック回数 </summary>
    public int BanpickDepth;
    /// <summary> スポンサー </summary>
    public RangeInfo Sponser;

    [ReferenceList] public List<TeamInfo> Teams;

    public virtual Competition CreateCompetition(int season)
    {
        var competition = new Competition
        {
            Info = this,
            Teams = new List<TeamInfo>(Teams),
            Season = season,
        };
        competition.Init();
        return competition;
    }
}
