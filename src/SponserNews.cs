/*
 * A news item of type 3 listing candidate sponsors. It needs confirmation until IsComplete is set.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class SponserNews : News
{
    public bool IsComplete;
    public List<TFM.Sponser> Sponsers;

    public override int Type => 3;
    public override bool NeedConfirm => !IsComplete;
    
    public SponserNews(SeasonTime date, List<TFM.Sponser> cand) : base(date, "news.sponser.title", new Dictionary<string, string>(), 
                                                                  "news.sponser.contents", new Dictionary<string, string>())
    {
        Sponsers = cand;
    }
}
