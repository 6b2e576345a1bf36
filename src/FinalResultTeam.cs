/*
 * Fills one team's panel on the final result screen; team ID 0 marks the player's team, which
 * shows the fan display and gets WinColor on its symbol and name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FinalResultTeam : MonoBehaviour
{
    public TeamLogoConfig LogoConfig;
    public Image Symbol;
    public Text TeamName;
    public GameObject Fan;
    public UINumberMove NowFan;
    public UINumberMove FanPlus;
    public Color WinColor;
    public void Init(TeamInfo team, int fanAdded)
    {
        var isPlayer = team.ID == 0;
        Fan.SetActive(isPlayer);
        if (isPlayer)
        {
            Symbol.color = WinColor;
            TeamName.color = WinColor;
        }
        TeamName.text = team.Name;
        // The team's Symbol value is an index into LogoConfig.Symbol.
        Symbol.sprite = LogoConfig.Symbol[team.Symbol];
    }
}
