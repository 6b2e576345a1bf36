/*
 * A single row of the standings board. Init fills in rank, name, logo, win/loss record and set
 * difference. ViewDelta shows how far the rank moved. MoveTo and RunFlip are coroutine animations
 * that MatchResultLeague uses to reorder rows and to flip them while their contents change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Syvovan.UI;


public class MatchRankTeam : MonoBehaviour
{
    public GameObject Background;
    public TeamLogoConfig LogoConfig;
    public UILayoutConfig Layout;
    public Text Rank;
    public Text Name;
    public Image Logo;
    public Text WinLose;
    public Text Diff;

    /// <summary>
    /// Row position in the new ordering; MatchResultLeague reads it to choose which row's y to move
    /// to.
    /// </summary>
    public int Index;
    public Image Icon;
    public Sprite Up;
    public Sprite Down;
    public Sprite Normal;
    public Text Delta;
    public GameObject UpDown;

    public void Init(int index, int rank, MatchResult result, TeamInfo team)
    {
        this.Index = index;
        this.Rank.text = rank.ToString();
        this.Name.text = team.Name;
        // Team ID 0 gets the highlight colour, and every other team is reset to white, so a reused
        // row never keeps a stale colour.
        if (team.ID == 0)
        {
            this.Name.color = Layout.GetColor("MainSelectedYellow");
        }
        else
        {
            this.Name.color = Layout.GetColor("White");
        }
        this.Logo.sprite = this.LogoConfig.Symbol[team.Symbol];
        this.WinLose.text = string.Format("W{0} L{1}", result.Win, result.Lose);
        // The three-part format gives +3 for a positive difference, -2 for a negative one and +0
        // for zero.
        this.Diff.text = (result.WinSet - result.LoseSet).ToString("+#;-#;+0");
    }

    /// <summary>
    /// delta is new rank minus old rank, so a negative value is a climb: going from 5th to 3rd
    /// gives -2 and shows the Up icon with "2" in the win colour.
    /// </summary>
    public void ViewDelta(int delta)
    {
        this.UpDown.SetActive(true);
        if (delta < 0)
        {
            Icon.sprite = this.Up;
            this.Delta.text = (-delta).ToString();
            this.Delta.color = Layout.GetColor("RankWin");
        }
        else if (delta > 0)
        {
            Icon.sprite = this.Down;
            this.Delta.text = delta.ToString();
            this.Delta.color = Layout.GetColor("WarnRed");
        }
        else
        {
            this.Icon.sprite = this.Normal;
            this.Delta.text = "";
        }
    }

    public void MoveTo(float y, float time)
    {
        var rt = this.GetComponent<RectTransform>();
        this.StartCoroutine(UIAnimations.Ease(rt.anchoredPosition.y, y, EasingFunction.Ease.EaseInOutExpo,  time, (nowY) => {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, nowY);
        }));
    }

    /// <summary>
    /// The time covers the whole flip. Each half gets time * 0.5, so a 1.0 s flip turns the
    /// background to 90 degrees in 0.5 s and back in another 0.5 s.
    /// </summary>
    public void RunFlip(float time)
    {
        this.StartCoroutine(this.RunFlipRoutine(time * 0.5f));
    }

    private IEnumerator RunFlipRoutine(float time)
    {
        yield return UIAnimations.Ease(0, 90f, EasingFunction.Ease.EaseOutQuad, time, (v) => {
            this.Background.transform.localRotation = Quaternion.Euler(v, 0, 0);
        });
        yield return UIAnimations.Ease(90f, 0, EasingFunction.Ease.EaseInQuad, time, (v) => {
            this.Background.transform.localRotation = Quaternion.Euler(v, 0, 0);
        });
    }
}
