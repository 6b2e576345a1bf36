using System;

/// <summary>
/// Base of every record the store keeps. ID is the record's index in its store list; it is -1
/// until the record is stored and again once it is deleted. ID 0 is the player's record.
/// </summary>
[Serializable]
public class Savable
{
    public const int Player = 0;
    public int ID = -1;

    /// <summary>
    /// Runs when the record is stored (before its ID is set) and on every load.
    /// </summary>
    public virtual void Init(Config config)
    {
    }
}
