using System;
using System.Collections.Generic;

/// <summary>
/// The athlete name table. A name key "`7" is Names[7]; a new game copies the i18n table's names,
/// and renaming an athlete overwrites its entry, which is saved with the game.
/// </summary>
[Serializable]
public class NameData : Savable
{
    public List<string> Names = I18n.Info.Names.ToObject<List<string>>();
}
