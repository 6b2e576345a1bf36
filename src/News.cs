/*
 * Base news item with localization keys and parameters for its title and contents, plus its date.
 * Subclasses override Type and NeedConfirm.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;

[Serializable]
public class News
{
    public string TitleKey;
    public Dictionary<string, string> TitleParam;
    public string ContentsKey;

    /// <summary>
    /// The subclasses shown use Types 3 to 7.
    /// </summary>
    public virtual int Type => 0;
    public virtual bool NeedConfirm => false;
    public virtual Dictionary<string, string> ContentsParam { get; private set; }
    public SeasonTime Date;

    public News(SeasonTime date, string titleKey, Dictionary<string, string> titleParam,
                string contentsKey, Dictionary<string, string> contentsParam)
    {
        // Builds a new SeasonTime from the season and day instead of keeping the passed object.
        Date = new SeasonTime(date.Season, date.Day);
        TitleKey = titleKey;
        TitleParam = titleParam;
        ContentsKey = contentsKey;
        ContentsParam = contentsParam;
    }
}
