/*
 * Shows the end-of-day result board and then moves the game on. Init binds the A button to Next
 * and turns on one result view: the playoff view when the player's league has playoff results, the
 * league view when it does not, and the worlds view when the player is not in a League. Next
 * starts CheckNext once. CheckNext fades the screen to opaque and then either loads the ending
 * scene or waits for other matches to finish before it advances the day and reloads the in-game
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Syvovan.UI;

public class MatchRankBoard : MonoBehaviour
{
    public string InGameScene;
    public string EndingScene;
    public Image Fade;
    public MatchResultLeague League;
    public Ver2.MatchResultPlayoff Playoff;
    public Ver2.MatchResultWorlds Worlds;
    public InputHandler Input;
    /// <summary>
    /// Set by the first Next and never cleared here, so repeated A presses start only one
    /// transition.
    /// </summary>
    private bool Proc = false;

    public void Init()
    {
        this.Input.BindButton(ButtonType.A, 0, this.Next);
        this.gameObject.SetActive(true);
        League league = Store.Global.Get<TeamInfo>(TeamInfo.Player).Participating as League;
        if (league != null) {
            if (league.Playoff != null && league.Playoff.ResultRank.Count > 0) {
                this.Playoff.gameObject.SetActive(true);
                this.Playoff.Init();
            } else {
                this.League.gameObject.SetActive(true);
                this.League.Init();
            }
        }
        else {
            this.Worlds.gameObject.SetActive(true);
            this.Worlds.Init();
        }
    }

    public void Next()
    {
        if (this.Proc)
        {
            return;
        }
        this.Proc = true;
        this.StartCoroutine(this.CheckNext());
    }

    private IEnumerator CheckNext()
    {
        this.Fade.gameObject.SetActive(true);
        yield return UIAnimations.Ease(0f, 1f, EasingFunction.Ease.EaseOutExpo, 1.0f, (float a) => {
            this.Fade.color = new Color(this.Fade.color.r, this.Fade.color.g, this.Fade.color.b, a);
        });
        var today = Store.Global.Get<TodayData>(TodayData.Player);
        var playerTeam = Store.Global.Get<TeamInfo>(TeamInfo.Player);
        // Finds the player's own schedule for today's season and day; the ending check reads its
        // competition, round and winner.
        var final = Store.Global.QuerySingle<MatchSchedule>(s => {
            if (s.BlueTeam?.ID != TeamInfo.Player && s.RedTeam?.ID != TeamInfo.Player) return false;
            return s.Date.Season == today.Time.Season && s.Date.Day == today.Time.Day;
        });

        // The ending plays once: SeeEnding is set before the ending scene loads, so a later
        // qualifying win takes the normal path.
        if (final.Competition is Tournament && final.Round == 3 && final.Winner.ID == TeamInfo.Player && !today.SeeEnding)
        {
            today.SeeEnding = true;
            SceneManager.LoadScene(this.EndingScene);
        }
        else
        {
            // Polls once per frame until no schedule matches: same season, an earlier day (or
            // today only when today.Time.Run is 1), not IsPlaying, and without the player's team.
            while (true)
            {
                var next = Store.Global.Query<MatchSchedule>(m => {
                    if (m.Date.Season != today.Time.Season) return false;
                    if (m.Date.Day > today.Time.Day) return false;
                    if (m.Date.Day == today.Time.Day && today.Time.Run != 1) return false;
                    if (m.IsPlaying) return false;
                    if (m.BlueTeam == playerTeam) return false;
                    if (m.RedTeam == playerTeam) return false;
                    return true;
                });
                if (next.Count == 0)
                {
                    break;
                }
                yield return null;
            }
            // The day advances only after the wait ends, just before the in-game scene loads.
            Store.Global.Get<TodayData>(TodayData.Player).ToNext();
            SceneManager.LoadScene(this.InGameScene);
        }
    }


}
