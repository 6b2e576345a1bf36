/*
 * Fills one league table row. Match count is Win plus Lose and set difference is WinSet minus
 * LoseSet, so 5 wins and 3 losses show 8. The team must not be null, because its name and symbol
 * are read.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueTeamSlot : MonoBehaviour
{
    // 所有顯示的數據
    public Text Rank;
    public Text TeamName;
    public Text Match;
    public Text Win;
    public Text Lose;
    public Text SetDiff;
    public Text Kill;
    public Text Death;

    // 用來標示是玩家各隊顏色
    public Color MyTeamColor;
    public Color NormalColor;

    public void Init(int rank, MatchResult result, TeamInfo team)
    {
        Rank.text = rank.ToString();
        TeamName.text = team.Name;
        Match.text = ((result.Win + result.Lose) * 1).ToString();
        Win.text = result.Win.ToString();
        Lose.text = result.Lose.ToString();
        SetDiff.text = (result.WinSet - result.LoseSet).ToString();
        Kill.text = result.Kill.ToString();
        Death.text = result.Death.ToString();

        // Only active Text children are found here, including Rank, and they take MyTeamColor when
        // the team ID is 0.
        var tmpTexts = GetComponentsInChildren<Text>();
        foreach (var text in tmpTexts)
        {
            if (team.ID == 0)
                text.color = MyTeamColor;
            else
                text.color = NormalColor;
        }
        GetComponent<TeamLogoImage>().Init(team.Symbol);
    }
}
