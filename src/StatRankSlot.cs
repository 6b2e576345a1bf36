/*
 * Fills one stat ranking row. The translated name is followed by the team name in small text, the
 * hair and logo sprites are taken by index, and active child Texts take MyTeamColor when the team
 * ID is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatRankSlot : MonoBehaviour
{
    public HairConfig HairConfig;
    public TeamLogoConfig LogoConfig;

    public Text Rank;
    public Text Name;
    public Text Value;
    public Image Hair;
    public Image Logo;

    public Color NormalColor;
    public Color MyTeamColor;

    public void Init(int rank, string name, string value, int hair, TeamInfo team)
    {
        Rank.text = rank.ToString();
        Name.text = I18n.Info.Table.Get(name) + "<size=6>(" + team.Name + ")</size>";
        Value.text = value;
        Hair.sprite = HairConfig.Hairs[hair];
        Logo.sprite = LogoConfig.Symbol[team.Symbol];
        var tmpTexts = GetComponentsInChildren<Text>();
        foreach (var text in tmpTexts)
        {
            if (team.ID == 0)
                text.color = MyTeamColor;
            else
                text.color = NormalColor;
        }
    }
}
