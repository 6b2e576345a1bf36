/*
 * A news item about a global ban, storing the banned name, using fixed localization keys for title
 * and contents, and reporting type code 9.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GlobalBanNews : News
{
    public string Ban;
    public GlobalBanNews(SeasonTime date, string ban) : base(date, "news.global_ban.title", new Dictionary<string, string>(), "news.global_ban.contents_pre", new Dictionary<string, string>())
    {
        Ban = ban;
    }

    public override int Type => 9;
}
