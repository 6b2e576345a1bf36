using System;

/// <summary>
/// UI state kept with the save.
/// </summary>
[Serializable]
public class UIData : Savable
{
    public int UpgradeTab;
}
