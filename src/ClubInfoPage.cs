/*
 * Fills the club info page from the store's team and today records at index 0, and shows the
 * league rank only while the team takes part in a League.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClubInfoPage : ComputerPage
{
    public Text TeamName;
    public I18nLabel Rank;
    public I18nLabel TeamLevel;
    public I18nLabel Year;
    public I18nLabel MoodValue;
    public RectTransform MoodGauge;
    public RectTransform MoodIndicator;

    public Text Member;
    public Text Staff;
    public Text Fame;
    public Text Fan;

    public Text Level;
    public Text Value;
    
    public override void Init()
    {
        var my = Store.Global.Get<TeamInfo>(0);
        var today = Store.Global.Get<TodayData>(0);
        TeamName.text = my.Name;

        // season
        Rank.gameObject.SetActive(my.Participating is League);
        // The rank label's visibility and its rank parameter both depend on the same League check,
        // so a non-league team never shows a stale rank.
        if (my.Participating is League league)
        {
            Rank.SetBuildParam(new() {{"rank", league.GetRank(my).ToString()}});
        }
        // The year label shows the season number from today's time.
        Year.SetBuildParam(new() {{"year", today.Time.Season.ToString()}});
    }
}
