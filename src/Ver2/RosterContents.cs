/*
 * Picks the first-team members from the team's athletes, shown six per page, with LB and RB paging
 * round. Slot clicks call `Toggle`, which adds or removes IDs in `FirstTeam` within `MaxCount` and
 * then re-renders. `ConfirmNews` requires at least `MinCount` members. It then assigns each
 * athlete to the first team or the academy, sorts the roster by that and marks the news complete.
 */
using Syvovan.UI;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Ver2 {
public class RosterContents : NewsContents {
    /// <summary>
    /// Pages are numbered from 1.
    /// </summary>
    private int NowPage = 1;
    public GridContainer Container;
    public GameObject AthleteSlotPrefab;
    public Text PageLabel;
    public I18nLabel DescLabel;
    public I18nLabel InfoLabel;
    public I18nLabel StateLabel;
    public GameObject WarnLabel;
    public GameObject Rect;
    public GameObject Complete;
    private RosterNews Info;
    private int TotalPage;
    public override void Start() {
        base.Start();
        var handler = GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>();
        handler.BindButton(ButtonType.LB, 0, OnLB);
        handler.BindButton(ButtonType.RB, 0, OnRB);
    }

    public void OnLB() {
        NowPage--;
        // Paging back from page 1 wraps to the last page, and OnRB wraps from the last page to 1.
        if (NowPage == 0) {
            NowPage = TotalPage;
        }
        Render();
    }

    public void OnRB() {
        NowPage++;
        if (NowPage > TotalPage) {
            NowPage = 1;
        }
        Render();
    }

    protected override void InitInternal(News news) {
        Info = news as RosterNews;
        Render();
    }

    private void Render() {
        var team = Store.Global.Get<TeamInfo>(0);
        // Drops the IDs of athletes no longer on the team before anything is counted or shown.
        Info.FirstTeam = Info.FirstTeam.Where(f => {
            return team.Athletes.Find(a => a.ID == f) != null;
        }).ToList();
        DescLabel.text = Info.ContentsKey;
        DescLabel.SetBuildParam(Info.ContentsParam);
        InfoLabel.text = "news.roster_" + Info.TimeKey + ".state";
        InfoLabel.SetBuildParam(new() { { "min", Info.MinCount.ToString() }, { "max", Info.MaxCount.ToString() } });
        // A completed roster shows only the completion panel; TotalPage is not recomputed on this
        // path.
        if (Info.IsComplete) {
            Rect.SetActive(false);
            Container.gameObject.SetActive(false);
            Complete.SetActive(true);
            return;
        }
        Complete.SetActive(false);
        // Ceiling division by six; for example, 13 athletes give (13 + 5) / 6 = 3 pages.
        TotalPage = (team.Athletes.Count + 5) / 6;
        // Page 3 of 13 athletes skips 12 and takes the single remaining athlete.
        var athletes = team.Athletes.Skip((NowPage - 1) * 6).Take(6).ToList();
        Container.UpdateData(AthleteSlotPrefab, (obj, data) => {
            obj.GetComponent<RosterAthleteSlot>().Init(this, data, Info.FirstTeam.Contains(data.ID));
        }, athletes);
        PageLabel.text = $"{NowPage}/{TotalPage}";
        StateLabel.SetBuildParam(new() { { "now", Info.FirstTeam.Count.ToString() }, { "max", Info.MaxCount.ToString() } });
        WarnLabel.GetComponent<I18nLabel>().SetBuildParam(new() { { "count", Info.MinCount.ToString() } });
        // The warning stays up while fewer than MinCount athletes are ticked.
        WarnLabel.SetActive(Info.FirstTeam.Count < Info.MinCount);
    }

    public void Toggle(int id) {
        if (Info.FirstTeam.Contains(id)) {
            Info.FirstTeam.Remove(id);
        }
        else {
            // Adding past MaxCount is ignored, while removing is always allowed.
            if (Info.FirstTeam.Count >= Info.MaxCount) {
                return;
            }
            Info.FirstTeam.Add(id);
        }
        Render();
    }

    public override void ConfirmNews() {
        // The Menu button is ignored until at least MinCount athletes are chosen.
        if (Info.FirstTeam.Count < Info.MinCount) {
            return;
        }

        var team = Store.Global.Get<TeamInfo>(0);
        foreach (var item in team.Athletes) {
            if (Info.FirstTeam.Contains(item.ID)) {
                item.Belong = AthleteBelong.FirstTeam;
            }
            else {
                item.Belong = AthleteBelong.Academy;
            }
        }
        // Sorts by the Belong enum's order, so first team and academy athletes end up grouped.
        team.Athletes.Sort((a, b) => a.Belong.CompareTo(b.Belong));

        Info.IsComplete = true;
        InitInternal(Info);
        if (InDetail) {
            FocusStack.Pop(false);
        }
        TriggerFocus();
    }
}
}
