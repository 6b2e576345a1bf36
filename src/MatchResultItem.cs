/*
 * One row of the day's match list: both teams' logos and names, with the winning side's score
 * coloured through a rich-text color tag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Syvovan.UI;

public class MatchResultItem : MonoBehaviour
{
    public TeamLogoConfig LogoConfig;
    public UILayoutConfig Layout;
    public Image BlueLogo;
    public Image RedLogo;
    public Text BlueName;
    public Text RedName;
    public Text Score;

    public void Init(MatchSchedule schedule)
    {
        this.InitTeam(this.BlueLogo, this.BlueName, schedule.BlueTeam);
        this.InitTeam(this.RedLogo, this.RedName, schedule.RedTeam);
        string winColor = ColorUtility.ToHtmlStringRGB(Layout.GetColor("RankWin"));
        // A tie falls into the else branch and colours the red score. With a 2:1 result the text
        // is "<color=#…>2</color>:1".
        if (schedule.BlueScore > schedule.RedScore)
        {
            this.Score.text = string.Format("<color=#{0}>{1}</color>:{2}", winColor, schedule.BlueScore, schedule.RedScore);
        }
        else
        {
            this.Score.text = string.Format("{0}:<color=#{1}>{2}</color>", schedule.BlueScore, winColor, schedule.RedScore);
        }
    }

    private void InitTeam(Image logo, Text name, TeamInfo team)
    {
        logo.sprite = this.LogoConfig.Symbol[team.Symbol];
        name.text = team.Name;
        // Only team ID 0 is recoloured; other names keep the text colour set on the prefab.
        if (team.ID == 0)
        {
            name.color = Layout.GetColor("MainSelectedYellow");
        }
    }
}
