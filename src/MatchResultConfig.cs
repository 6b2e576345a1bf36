/*
 * Builds a gold reward from a competition's GoldBase, rounded down, and credits it to today's gold
 * when Apply runs.
 */
using UnityEngine;

[System.Serializable]
public class MatchReward
{
    public int Gold;

    public MatchReward(int gold)
    {
        Gold = gold;
    }

    public void Apply()
    {
        // Each call adds the full amount again.
        Store.Global.Get<TodayData>().Gold += Gold;
    } 
}

[CreateAssetMenu(fileName = "MatchResultConfig", menuName = "Config/MatchResultConfig")]
public class MatchResultConfig : ScriptableObject
{
    public MatchReward GetReward(CompetitionInfo competition, bool isWin)
    {
        TeamInfo team = Store.Global.Get<TeamInfo>();
        int gold = Mathf.FloorToInt(competition.GoldBase);
        return new MatchReward(gold);
    }
}
