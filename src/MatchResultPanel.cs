/*
 * Shows the end-of-match result card and hands control back to MatchHandler. Init fills in logos,
 * names, result and score. MoveRoutine then waits one second and slides the card down by the
 * canvas height. Only after that can the Y button (Process) run EndRoutine, and only once.
 * EndRoutine slides both team panels out sideways and raises the header. After one second it calls
 * Handler.CloseMatch with the stored result. FadeOut is separate and deactivates the card once its
 * alpha reaches 0.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MatchResultPanel : MonoBehaviour
{
    public Syvovan.UI.UILayoutConfig Layout;
    public TeamLogoConfig Logo;

    public InputHandler Input;
    public MatchHandler Handler;
    public GameView View;

    public MatchHeader Header;
    public Canvas Main;

    public I18nLabel Result;
    public Text Set;
    public Text Score;

    public RectTransform Blue;
    public RectTransform Red;
    public System.Collections.Generic.List<MatchAthleteSlot> Athletes;

    public Image BlueLogo;
    public Text BlueName;
    public Image RedLogo;
    public Text RedName;

    /// <summary>
    /// Together with IsEnd, this gates Process: a press before the slide finishes, or any second
    /// press, is ignored. Init resets both flags.
    /// </summary>
    private bool MoveComplete;
    private bool IsEnd;

    private bool IsPlayerWin;

    private void Start()
    {
        Input.BindButton(ButtonType.Y, 0, Process);
    }

    public void Process()
    {
        if (!MoveComplete || IsEnd) return;
        IsEnd = true;
        StartCoroutine(EndRoutine());
    }

    public void Init(bool isPlayerWin, TeamInfo blue, TeamInfo red, int blueScore, int redScore)
    {
        MoveComplete = false;
        IsEnd = false;
        IsPlayerWin = isPlayerWin;

        BlueLogo.sprite = Logo.Symbol[blue.Symbol];
        BlueName.text = blue.Name;
        // The side with team ID 0 gets the highlight colour, and the other side is set back to
        // white.
        if (blue.ID == 0)
        {
            BlueName.color = Layout.GetColor("MainSelectedYellow");
        }
        else
        {
            BlueName.color = Layout.GetColor("White");
        }

        RedLogo.sprite = Logo.Symbol[red.Symbol];
        RedName.text = red.Name;
        if (red.ID == 0)
        {
            RedName.color = Layout.GetColor("MainSelectedYellow");
        }
        else
        {
            RedName.color = Layout.GetColor("White");
        }

        if (isPlayerWin)
        {
            Result.text = "match.result.win";
            Result.color = Layout.GetColor("RankWin");
        }
        else
        {
            Result.text = "match.result.lose";
            Result.color = Layout.GetColor("LightGrey");
        }

        // The set count is the sum of both scores. For example, 2 : 1 gives "SET 3".
        Set.text = string.Format("SET {0}", blueScore + redScore);
        var html = ColorUtility.ToHtmlStringRGB(Layout.GetColor("RankWin"));
        // Colours the winner's score. Blue has won when the player won as blue or lost as red;
        // otherwise the red score is coloured. For example, a red player losing 2 : 1 gets a
        // coloured 2 on the left.
        if ((isPlayerWin && blue.ID == 0) || (!isPlayerWin && red.ID == 0))
        {
            Score.text = string.Format("<color=#{0}>{1}</color> : {2}", html, blueScore,redScore);
        }
        else
        {
            Score.text = string.Format("{0} : <color=#{1}>{2}</color>", blueScore, html, redScore);
        }

        // Resets position and alpha so that a reused card starts visible at its origin before
        // MoveRoutine runs.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        gameObject.SetActive(true);
        GetComponent<CanvasGroup>().alpha = 1.0f;
        StartCoroutine(MoveRoutine());
    }

    IEnumerator MoveRoutine()
    {
        foreach (var athlete in Athletes.Where(a => a.gameObject.activeSelf))
        {
            athlete.OnEndMatch();
        }

        var size = Main.GetComponent<RectTransform>().rect.height;
        var rt = GetComponent<RectTransform>();
        yield return new WaitForSeconds(1.0f);
        // Slides down by the canvas height with an overshoot ease. The view is reset only after
        // the slide ends.
        yield return UIAnimations.Move(rt, rt.anchoredPosition, new Vector2(0f, -size), EasingFunction.Ease.EaseOutBack, 0.7f);
        View.ResetAll();
        MoveComplete = true;
    }

    IEnumerator EndRoutine()
    {
        foreach (var athlete in Athletes.Where(a => a.gameObject.activeSelf))
        {
            athlete.CloseMatch();
        }

        var b = UIAnimations.Move(Blue, Blue.anchoredPosition,
            new Vector2(-Blue.rect.width, Blue.anchoredPosition.y),
            EasingFunction.Ease.EaseOutCirc, 0.6f);
        var r = UIAnimations.Move(Red, Red.anchoredPosition,
            new Vector2(Red.rect.width, Red.anchoredPosition.y),
            EasingFunction.Ease.EaseOutCirc, 0.6f);
        // Both slides are started as separate coroutines so they run together. This routine waits
        // its own one second instead of waiting for them.
        StartCoroutine(b);
        StartCoroutine(r);
        Header.MoveUp(0.6f);
        yield return new WaitForSeconds(1.0f);
        Handler.CloseMatch(IsPlayerWin);
    }

    public void FadeOut()
    {
        StartCoroutine(FadeOutRoutine());
    }

    IEnumerator FadeOutRoutine()
    {
        yield return UIAnimations.Ease(1.0f, 0.0f, EasingFunction.Ease.EaseOutExpo, 0.6f, (alpha) =>
        {
            GetComponent<CanvasGroup>().alpha = alpha;
        });
        gameObject.SetActive(false);
    }
}
