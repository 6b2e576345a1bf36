/*
 * League result screen. Init lists today's matches in the player's competition, runs the reward
 * counter, and starts two animations that run in parallel. PlayRanksAni rebuilds the standings as
 * they were before today by taking today's matches out of cloned results. It shows those
 * standings, flips every row and, at the midpoint of the flip, rewrites the rows with the current
 * standings and rank changes. Then it slides the rows into their new order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MatchResultLeague : MonoBehaviour
{
    public Text Round;
    public RectTransform MatchView;
    public GameObject MatchPrefab;
    public RectTransform RankView;
    public GameObject RankPrefab;
    public MatchResultReward Rewards;

    /// <summary>
    /// Rank rows in pre-today order; their positions from the layout also serve as the target y for
    /// each new index.
    /// </summary>
    private readonly List<GameObject> Ranks = new List<GameObject>();

    public void Init()
    {
        var today = Store.Global.Get<TodayData>(TodayData.Player);
        var team = Store.Global.Get<TeamInfo>(TeamInfo.Player);

        this.GetComponent<Syvovan.UI.UIElement>().TriggerFocus();

        var matches = Store.Global.Query<MatchSchedule>(m => m.Competition == team.Participating && m.Date.Season == today.Time.Season && m.Date.Day == today.Time.Day);
        // Reads matches[0], so at least one match must exist for today.
        this.Round.text = string.Format("(Round {0})", matches[0].Round);
        foreach (var match in matches)
        {
            var item = GameObject.Instantiate(this.MatchPrefab);
            item.GetComponent<MatchResultItem>().Init(match);
            item.transform.SetParent(this.MatchView, false);
        }

        this.Rewards.Run();
        StartCoroutine(this.PlayMatchesAni());
        StartCoroutine(this.PlayRanksAni(matches));
    }

    /// <summary>
    /// Ranks are dense: records that compare equal share a rank, and the next lower record gets
    /// rank + 1. For example, A &gt; B = C &gt; D gives 1, 2, 2, 3.
    /// </summary>
    private IEnumerator PlayRanksAni(List<MatchSchedule> schedules)
    {
        var league = Store.Global.Get<TeamInfo>(TeamInfo.Player).Participating as League;
        this.RankView.sizeDelta = new Vector2(this.RankView.sizeDelta.x, 0);
        // Works on clones so that reverting today's matches leaves league.MatchResults untouched
        // for the current standings below.
        var preResult = league.MatchResults.Select(v => v.Clone() as MatchResult).ToList();
        foreach (var s in schedules)
        {
            this.RevertMatch(preResult, s);
        }
        // Sort followed by Reverse puts the highest record by CompareTo first.
        preResult.Sort();
        preResult.Reverse();

        int pr = 1;
        MatchResult before = null;
        var others = new List<GameObject>();
        GameObject playerSlot = null;
        var preRank = new Dictionary<TeamInfo, int>();
        foreach (var result in preResult)
        {
            var team = league.Teams.Find(t => t.NameKey == result.Name);
            if (before != null) {
                if (result.CompareTo(before) < 0) {
                    pr++;
                }
            }
            preRank.Add(team, pr);
            var item = GameObject.Instantiate(this.RankPrefab);
            item.GetComponent<MatchRankTeam>().Init(0, pr, result, team);
            item.transform.SetParent(this.RankView, false);
            this.Ranks.Add(item);
            if (team.ID != TeamInfo.Player)
            {
                // Other teams' rows are kept in old order and get refilled in new order below, so
                // only the player's row holds the same team throughout.
                others.Add(item);
            }
            else
            {
                playerSlot = item;
            }
            before = result;
        }
        yield return new WaitForSeconds(0.7f);
        yield return UIAnimations.Ease(0, 200, EasingFunction.Ease.EaseOutQuart, 0.5f, (h) => {
            this.RankView.sizeDelta = new Vector2(this.RankView.sizeDelta.x, h);
        });
        yield return new WaitForSeconds(0.5f);
        foreach (var rank in this.Ranks)
        {
            rank.GetComponent<MatchRankTeam>().RunFlip(1.0f);
        }
        // The flip takes 0.5 s per half, so this wait puts the content swap at the 90-degree
        // midpoint.
        yield return new WaitForSeconds(0.5f);

        var results = new List<MatchResult>(league.MatchResults);
        results.Sort();
        results.Reverse();

        int r = 1;
        MatchResult b = null;
        int i = 0;
        // The layout group is turned off so that the MoveTo animations are not overwritten by
        // automatic layout.
        this.RankView.GetComponent<VerticalLayoutGroup>().enabled = false;
        for (int k = 0; k < results.Count; k++)
        {
            var teamResult = results[k];
            var team = league.Teams.Find(t => t.NameKey == teamResult.Name);
            if (b != null) {
                if (teamResult.CompareTo(b) < 0) {
                    r++;
                }
            }
            b = teamResult;
            // Old rank for the rank-change arrow; every team must appear in the pre-today list.
            var pre = preRank[team];
            
            if (team.ID == TeamInfo.Player)
            {
                playerSlot.GetComponent<MatchRankTeam>().Init(k, r, teamResult, team);
                playerSlot.GetComponent<MatchRankTeam>().ViewDelta(r - pre);
            }
            else
            {
                others[i].GetComponent<MatchRankTeam>().Init(k, r, teamResult, team);
                others[i].GetComponent<MatchRankTeam>().ViewDelta(r - pre);
                i++;
            }
        }

        yield return new WaitForSeconds(0.7f);
        // Each row moves to the y of the row at its new index. Example: old order A,P,B,C and new
        // order A,B,C,P: the rows at positions 2 and 3 now hold B and C and move up one place
        // each, and the player's row moves from 1 to 3.
        foreach (var rank in this.Ranks)
        {
            var r2 = rank.GetComponent<MatchRankTeam>();
            r2.MoveTo(this.Ranks[r2.Index].GetComponent<RectTransform>().anchoredPosition.y, 0.8f);
        }
    }

    private IEnumerator PlayMatchesAni()
    {
        this.MatchView.sizeDelta = new Vector2(this.MatchView.sizeDelta.x, 0);
        yield return new WaitForSeconds(0.7f);
        yield return UIAnimations.Ease(0, 125, EasingFunction.Ease.EaseOutQuart, 0.5f, (h) => {
            this.MatchView.sizeDelta = new Vector2(this.MatchView.sizeDelta.x, h);
        });
    }

    /// <summary>
    /// Subtracts one match from both teams' records. For blue 2 : red 1, blue loses a Win, red
    /// loses a Lose, and sets and kills drop by the match totals. Equal scores are undone as a red
    /// win.
    /// </summary>
    private void RevertMatch(List<MatchResult> results, MatchSchedule s) {
        var blue = results.Find(team => team.Name == s.BlueTeam.NameKey);
        var red = results.Find(team => team.Name == s.RedTeam.NameKey);

        if (s.BlueScore > s.RedScore) {
            blue.Win--;
            red.Lose--;
        } else {
            blue.Lose--;
            red.Win--;
        }
        blue.WinSet -= s.BlueScore;
        blue.LoseSet -= s.RedScore;
        red.WinSet -= s.RedScore;
        red.LoseSet -= s.BlueScore;
        blue.Kill -= s.BlueKill;
        blue.Death -= s.RedKill;
        red.Kill -= s.RedKill;
        red.Death -= s.BlueKill;
    }

}
