/*
 * A season and day pair. Month and week are derived at four days per month. The month label
 * follows the stored Language preference.
 */
using System.Globalization;
using System;
using UnityEngine;

[Serializable]
public class SeasonTime
{
    public int Season;
    public int Day;
    public int Run;

    public SeasonTime(int season, int day)
    {
        Season = season;
        Day = day;
        Run = 0;
    }

    /// <summary>
    /// Day 9 gives Month 3 and Week 1, and Day 8 gives Month 2 and Week 4.
    /// </summary>
    public int Month => 1 + (Day - 1) / 4;
    /// <summary>
    /// English and Russian use the culture's abbreviated month name. Any other language shows the
    /// month number.
    /// </summary>
    public string MonthStr => PlayerPrefs.GetString("Language", "en") switch
    {
        "en" => CultureInfo.GetCultureInfo("en").DateTimeFormat.GetAbbreviatedMonthName(Month),
        "ru" => CultureInfo.GetCultureInfo("ru").DateTimeFormat.GetAbbreviatedMonthName(Month),
        _ => Month.ToString()
    };
    public int Week => 1 + (Day - 1) % 4;

    public override string ToString()
    {
        return $"{Season}, {Day}";
    }
}
