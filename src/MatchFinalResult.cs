/*
 * Shows the end-of-match result panel. Init sets the win or lose label key, fills both team
 * panels, tints the player's side of the score, counts the gold reward up from 0 over 2 seconds
 * and gives NextButton the UI focus. Next hides the panel and hands over to the rank board.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MatchFinalResult : MonoBehaviour
{
    public I18nLabel ResultText;
    public FinalResultTeam Blue;
    public FinalResultTeam Red;
    public Text Score;
    public UINumberMove Gold;
    public GameObject NextButton;
    public RectTransform Footer;
    public float NoneRewardY;

    public MatchRankBoard RankBoard;

    public void Init(TeamInfo blueTeam, TeamInfo redTeam, bool playerWin, int blueScore, int redScore, MatchReward reward)
    {
        if (playerWin)
        {
            ResultText.text = "match.result.win";
        }
        else
        {
            ResultText.text = "match.result.lose";
        }

        gameObject.SetActive(true);
        Blue.Init(blueTeam, 0);
        Red.Init(redTeam, 0);
        
        if(blueTeam.ID == 0)
        {
            // Team ID 0 is the player, so when blue is the player the blue score is wrapped in a
            // rich-text color tag with that panel's WinColor; otherwise the red score gets the
            // tag.
            Score.text = $"<color=#{ColorUtility.ToHtmlStringRGB(Blue.WinColor)}>{blueScore}</color> : {redScore}";
        }
        else
        {
            Score.text = $"{blueScore} : <color=#{ColorUtility.ToHtmlStringRGB(Red.WinColor)}>{redScore}</color>";
        }
        
        Gold.Play(0, reward.Gold, 2f, v => {
            Gold.gameObject.GetComponent<Text>().text = v.ToString();
        });

        Footer.anchoredPosition = new Vector2(Footer.anchoredPosition.x, NoneRewardY);
        EventSystem.current.SetSelectedGameObject(NextButton);
    }

    public void Next()
    {
        gameObject.SetActive(false);
        RankBoard.Init();
    }
}
