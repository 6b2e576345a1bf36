using System;
using System.Collections.Generic;

/// <summary> プレイオフの試合結果 </summary>
[Serializable]
public class Playoff
{
    /// <summary> 対象チーム </summary>
    public List<TeamInfo> Teams;
    /// <summary> 結果 </summary>
    public List<TeamInfo> ResultRank;
    /// <summary> スケジュール </summary>
    public List<MatchSchedule> Schedules;
}
