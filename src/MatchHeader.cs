using System.Collections.Generic;
using System.Collections;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the match header: team names and logos, the current score, rows of set-win icons per
/// team, and a round caption. MoveDown slides the header to y 0 and only then shows the navigation
/// prompt, while MoveUp hides the prompt first and then slides the header up by its own height.
/// StartMatch hides the prompt without moving the header.
/// </summary>
public class MatchHeader : MonoBehaviour
{
    public TeamLogoConfig LogoConfig;

    public Text BlueTeamName;
    public Text RedTeamName;
    public Image BlueLogo;
    public Image RedLogo;

    public List<Image> BlueWins;
    public List<Image> RedWins;

    public Sprite WinIcon;
    public Sprite NormalIcon;

    public Text BlueScoreText;
    public Text RedScoreText;
    public Text RoundInfo;

    public GameObject NaviButton;
    public GameObject NaviText;

    public void MoveDown(float time)
    {
        StartCoroutine(DownRoutine(time));
    }

    public void MoveUp(float time)
    {
        StartCoroutine(UpRoutine(time));
    }

    public void StartMatch()
    {
        NaviButton.SetActive(false);
        NaviText.SetActive(false);
    }

    IEnumerator DownRoutine(float time)
    {
        RectTransform rt = GetComponent<RectTransform>();
        yield return UIAnimations.Ease(rt.anchoredPosition, new Vector2(rt.anchoredPosition.x, 0), EasingFunction.Ease.EaseOutExpo, time, p => {
            rt.anchoredPosition = p;
        });
        NaviButton.SetActive(true);
        NaviText.SetActive(true);
    }
    IEnumerator UpRoutine(float time)
    {
        NaviButton.SetActive(false);
        NaviText.SetActive(false);
        RectTransform rt = GetComponent<RectTransform>();
        // The target y is the header's own height, one full header height above the y 0 that
        // MoveDown uses; x stays unchanged.
        yield return UIAnimations.Ease(rt.anchoredPosition, new Vector2(rt.anchoredPosition.x, rt.rect.height), EasingFunction.Ease.EaseOutExpo, time, p => {
            rt.anchoredPosition = p;
        });
    }
    public void RebuildScore(int blueScore, int redScore)
    {
        BlueScoreText.text = blueScore.ToString();
        RedScoreText.text = redScore.ToString();
    }

    /// <summary>
    /// Icons at index winMatch and above are hidden, and icons below blueMatch or redMatch show
    /// WinIcon, the rest NormalIcon. Example: winMatch 3, blueMatch 1 and five blue icons hide
    /// icons 3 and 4, show icon 0 as a win and icons 1 and 2 as normal. Icons are only ever
    /// deactivated here, never reactivated.
    /// </summary>
    public void RebuildMatch(int winMatch, int blueMatch, int redMatch)
    {
        //winMatch만큼만 활성화
        for (int i = winMatch; i < BlueWins.Count; i++)
        {
            BlueWins[i].gameObject.SetActive(false);
        }
        for (int i = winMatch; i < RedWins.Count; i++)
        {
            RedWins[i].gameObject.SetActive(false);
        }
        
        for (int i = 0; i < BlueWins.Count; i++)
        {
            if (i < blueMatch)
            {
                BlueWins[i].sprite = WinIcon;
            }
            else
            {
                BlueWins[i].sprite = NormalIcon;
            }
        }
        
        for (int i = 0; i < RedWins.Count; i++)
        {
            if (i < redMatch)
            {
                RedWins[i].sprite = WinIcon;
            }
            else
            {
                RedWins[i].sprite = NormalIcon;
            }
        }
    }

    public void InitTeam(TeamInfo blue, TeamInfo red)
    {
        BlueTeamName.text = blue.Name;
        RedTeamName.text = red.Name;
        // Symbol is an index into LogoConfig.Symbol.
        BlueLogo.sprite = LogoConfig.Symbol[blue.Symbol];
        RedLogo.sprite = LogoConfig.Symbol[red.Symbol];
    }

    public void UpdateSetInfo(MatchSchedule match)
    {
        // A schedule without a competition gets an empty name, leaving a leading space before the
        // match info; otherwise the competition name is looked up in the localisation table.
        var competName = match.Competition == null ? "" : I18n.Info.Table.Get(match.Competition.Info.Name);
        var info = match.MatchInfo;
        RoundInfo.text = competName + " " + info;
    }
}
