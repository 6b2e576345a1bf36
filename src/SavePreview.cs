using System;

/// <summary>
/// The first object of every save file, so the save lists can show a row without loading the game.
/// </summary>
[Serializable]
public class SavePreview
{
    public int Symbol;
    public string Name;
    public int Year;
    public int LeagueLevel;
    public int Rank;
    public int Win;
    public int Lose;
    public int SetDiff;
    public int Gold;
    public DateTime LoadTime;
    public long PlayTimeSecond;
}
