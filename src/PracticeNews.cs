/*
 * A news item of type 7 listing candidate teams for a practice match. It needs confirmation until
 * IsComplete is set and records the choice in Selected.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class PracticeNews : News
{
    public bool IsComplete;
    public List<TeamInfo> Teams;
    public TeamInfo Selected;

    public override int Type => 7;
    public override bool NeedConfirm => !IsComplete;

    public PracticeNews(SeasonTime date, List<TeamInfo> cand) : base(date, "news.practice.title", new Dictionary<string, string>(),
                                                                  "news.practice.contents", new Dictionary<string, string>())
    {
        Teams = cand;
    }
}
