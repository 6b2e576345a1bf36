using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved body of a store: every record list by type name, and the play time so far. LoadTime
/// is when play time was last counted, so a new or just-loaded store counts from now.
/// </summary>
[Serializable]
public class StoreData
{
    public Dictionary<string, List<Savable>> Data = new Dictionary<string, List<Savable>>();
    public DateTime LoadTime = DateTime.Now;
    public long PlayTimeSecond;
    public string AppVersion = Application.version;
}
