using System;

/// <summary> プレイヤー結果 </summary>
[Serializable]
public class PlayerResult
{
    /// <summary> 選手 </summary>
    public Athlete Athlete;
    /// <summary> 与ダメ </summary>
    public int Deal;
    /// <summary> 回復 </summary>
    public int Heal;
    /// <summary> 被ダメ </summary>
    public int Tank;
    /// <summary> キル </summary>
    public int Kill;
    /// <summary> アシスト </summary>
    public int Assist;
    /// <summary> デス </summary>
    public int Death;
    /// <summary> セット数 </summary>
    public int Set;

    /// <summary> 追加 </summary>
    public void Add(MatchStat stat)
    {
        Kill += stat.Kill;
        Death += stat.Death;
        Assist += stat.Assist;
        Heal += stat.Healing;
        Tank += stat.Tanking;
        Deal += stat.Dealing;
        // Counts one set for every stat added, so Set equals the number of Add calls.
        Set ++;
    }
}
