/*
 * A news item of type 6 that carries a list of new champion names and the patches to show.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class PatchNews : News
{
    public List<string> NewChamps;
    public List<PatchData> Patches;

    public override int Type => 6;
    
    /// <summary>
    /// The title key is fixed, and both parameter dictionaries start empty.
    /// </summary>
    public PatchNews(SeasonTime date, List<string> newChamps, List<PatchData> patches) : base(date, "news.patch.title", new Dictionary<string, string>(), 
                                                                                              "", new Dictionary<string, string>())
    {
        NewChamps = newChamps;
        Patches = patches;
    }
}
