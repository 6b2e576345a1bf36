/*
 * Holds settings shared by the competition tiers, such as teams, rewards and fan gains.
 * LeagueConfig derives from it and copies several of them into the league it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CompetitionConfig : ScriptableObject
{
    public string Name;
    public Sprite Logo;
    public int Level;
    public int GoldBase;
    public int MaterialBase;
    /// <summary>
    /// LeagueConfig gives these to a generated team whose symbol equals the player's team symbol,
    /// so that team does not reuse the player's symbol.
    /// </summary>
    public int SpareSymbol;
    public string SpareName;
    public int MaxCount;
    public int BanpickDepth;
    public List<TeamConfig> Teams;
    public Vector2Int WinItem;
    public Vector2Int SecondItem;
    public int WinGold;
    public int SecondGold;
    public int KillGold;
    public int AssistGold;
    public int FanIncStreaming;
    public int FanIncSetWin;
    public int FanIncSetLose;
}
