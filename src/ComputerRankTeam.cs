/*
 * Fills one bracket slot with a team's name and logo, and shows MyTeam only for ID 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComputerRankTeam : MonoBehaviour
{
    public Text Name;
    public GameObject MyTeam;

    public void Init(TeamInfo team)
    {
        MyTeam.SetActive(team.ID == 0);
        Name.text = team.Name;
        GetComponent<TeamLogoImage>().Init(team.Symbol);
    }
}
