/*
 * Plays the match intro. Init fills the team names, logos, league standing, best-of count and
 * round text. RunMove then slides both team panels in and out, brings the header into place and
 * calls Handler.InitSelect. The whole sequence takes about 5.7 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MatchIntroPanel : MonoBehaviour
{
    public RectTransform BlueInfo;
    public RectTransform RedInfo;
    public MatchHandler Handler;

    public const float DELAY = 0.5f;

    public Text BlueTeamName;
    public Text BlueTeamInfo;
    public TeamLogoImage BlueLogo;
    public Text RedTeamName;
    public Text RedTeamInfo;
    public TeamLogoImage RedLogo;
    public I18nLabel CompetitionLabel;
    public Text RoundLabel;
    public Text BoLabel;

    public Canvas Main;
    public RectTransform Header;

    public void Init(MatchSchedule match)
    {
        BlueTeamName.text = match.BlueTeam.Name;
        BlueLogo.Init(match.BlueTeam.Symbol);
        BuildTeamInfo(match, match.BlueTeam, BlueTeamInfo);

        RedTeamName.text = match.RedTeam.Name;
        RedLogo.Init(match.RedTeam.Symbol);
        BuildTeamInfo(match, match.RedTeam, RedTeamInfo);

        // Best-of count from the wins needed: 2 gives BO 3, 4 gives BO 7.
        BoLabel.text = $"BO {match.NeedWin * 2 - 1}";

        string competitionName = match.Competition == null ? "" : match.Competition.Info.Name;
        string roundName = match.MatchInfo;
        // In a league with playoffs, the round text becomes the localized key for the match's
        // position in the playoff schedule, replacing MatchInfo.
        if (match.Competition is League league && league.Playoff != null)
        {
            int idx = league.Playoff.Schedules.IndexOf(match);
            roundName = I18n.Info.Table.Get($"match.intro.playoff{idx}");
        }

        CompetitionLabel.text = competitionName;
        RoundLabel.text = roundName;

        gameObject.SetActive(true);
        StartCoroutine(RunMove());
    }

    private IEnumerator RunMove()
    {
        Vector2 bluePos = BlueInfo.anchoredPosition;
        Vector2 redPos = RedInfo.anchoredPosition;

        // Panels leave to the mirror of their start, e.g. in from (-800, 0) to (0, 0) and out to
        // (800, 0).
        Vector2 blueEnd = -bluePos;
        Vector2 redEnd = -redPos;

        yield return new WaitForSeconds(DELAY);

        StartCoroutine(UIAnimations.Move(BlueInfo, bluePos, Vector2.zero, EasingFunction.Ease.EaseOutBack, 0.6f, false));
        StartCoroutine(UIAnimations.Move(RedInfo, redPos, Vector2.zero, EasingFunction.Ease.EaseOutBack, 0.6f, false));

        // Covers the 0.6 second entry, which runs in parallel, plus about 2 seconds on screen.
        yield return new WaitForSeconds(2.6f);

        StartCoroutine(UIAnimations.Move(BlueInfo, Vector2.zero, blueEnd, EasingFunction.Ease.EaseOutExpo, 0.6f, false));
        StartCoroutine(UIAnimations.Move(RedInfo, Vector2.zero, redEnd, EasingFunction.Ease.EaseOutExpo, 0.6f, false));

        yield return new WaitForSeconds(0.6f);

        BlueInfo.gameObject.SetActive(false);
        RedInfo.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        // Unlike the panel moves, the header move is awaited before the final pause.
        yield return UIAnimations.Move(Header, Header.anchoredPosition, new Vector2(0, 0), EasingFunction.Ease.EaseOutCirc, 0.5f, false);

        yield return new WaitForSeconds(0.5f);

        Handler.InitSelect();
    }

    private void BuildTeamInfo(MatchSchedule match, TeamInfo team, Text info)
    {
        if (match.Competition is League)
        {
            var league = match.Competition as League;

            int rank = league.GetRank(team);
            var result = league.MatchResults.Find((r) => r.Name == team.NameKey);

            // Standing line for league matches: rank, wins, losses and set difference. The
            // difference has an explicit sign, so 3 gives +3, -2 gives -2 and 0 gives +0.
            info.text = new I18nString("match.intro.team_info", I18n.Info.Table, false).Build(new Dictionary<string, string>
            {
                { "rank",  rank.ToString() },
                { "win", result.Win.ToString()},
                { "lose", result.Lose.ToString()},
                {"set_diff", (result.WinSet - result.LoseSet).ToString("+#;-#;+0") },
            });
        }
        else
        {
            // Outside a league there is no standing to show, so the line is hidden.
            info.gameObject.SetActive(false);
        }
    }
}
