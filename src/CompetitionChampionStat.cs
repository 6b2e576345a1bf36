/*
 * Keeps per-champion rank stats for one competition, adding an entry the first time a champion is
 * played and feeding each game to all entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CompetitionChampionStat : Savable
{
    public int CompetitionID;
    public List<ChampionRankStat> Stat = new List<ChampionRankStat>();

    public Competition Competition => Store.Global.Get<Competition>(CompetitionID);

    public CompetitionChampionStat(Competition c)
    {
        CompetitionID = c.ID;
    }

    public void Add(GameStat stat)
    {
        // Entries are created before the games are fed in, so a new champion counts the current
        // game. Champions that were only banned get no entry.
        foreach (var astat in stat.ChampStat) AddStat(astat.Stat.Champion);
        foreach (ChampionRankStat data in Stat) data.Add(stat);
    }

    private void AddStat(string name)
    {
        if (Stat.Find(s => s.Name == name) != null) return;
        Stat.Add(new ChampionRankStat(null, name));
    }

    public ChampionRankStat GetStat(string name)
    {
        // An unknown name gets a zeroed stat that is not stored.
        return Stat.Find(s => s.Name == name) ?? new ChampionRankStat(null, name);
    }
}
