/*
 * Popup that shows a team's competition history and lifetime champion statistics, with tabs
 * switched by LB and RB. Opening it runs Init once, which sets the header, selects the first tab,
 * builds one performance slot per competition and then builds the stats view through InitData.
 * InitData reads the saved Ending counters from EventData, refreshes the summary labels and column
 * headers, sorts the current patch's champion names with SortChamps and adds a numbered slot for
 * each. SetCategory, reached through IStatSortPanel, changes the sort state, clears the stat slots
 * and reruns InitData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ver2 {
public class HistoryUI : PopupWindow, IStatSortPanel {
    public InputHandler Input;
    public Image BG;
    public List<GameObject> Tabs;
    public List<Sprite> TabBG;
    public List<Button> TabButtons;

    public Transform PerfContainer;
    public Transform StatContainer;
    public GameObject PerfPrefab;
    public I18nLabel Header;
    public I18nLabel LeagueWin;
    public I18nLabel LeagueSecond;
    public I18nLabel WorldsWin;
    public I18nLabel WorldsSecond;

    public I18nLabel Total;
    public I18nLabel WinStreak;
    public I18nLabel LoseStreak;
    public I18nLabel MaxKill;
    public List<ChampStatPanelHeader> StatHeader;
    public GameObject StatPrefab;

    /// <summary>
    /// SortingCategory and IsDesc are shared by SetCategory, SortChamps and the column headers, and
    /// start as Pick, descending.
    /// </summary>
    private ChampStatPanel.SortCategory SortingCategory =
        ChampStatPanel.SortCategory.Pick;
    private bool IsDesc = true;

    /// <summary>
    /// Indexes Tabs, TabBG and TabButtons together, so the three lists need the same length and
    /// order.
    /// </summary>
    private int NowTab;
    private bool IsInit;

    private void Start() {
        Input.BindButton(ButtonType.LB, 0, OnLB);
        Input.BindButton(ButtonType.RB, 0, OnRB);
    }

    /// <summary>
    /// Choosing the same category again flips the direction, and a new category starts descending.
    /// The container is cleared first because InitData only appends slots.
    /// </summary>
    public void SetCategory(ChampStatPanel.SortCategory category) {
        if (this.SortingCategory == category) {
            this.IsDesc = !this.IsDesc;
        } else {
            this.SortingCategory = category;
            this.IsDesc = true;
        }
        ObjectPool.ClearChild(this.StatContainer);
        this.InitData();
    }

    /// <summary>
    /// The old tab's button is re-enabled and the new one disabled, so the active tab cannot be
    /// pressed again.
    /// </summary>
    public void SetTab(int tab) {
        this.Tabs[this.NowTab].SetActive(false);
        this.TabButtons[this.NowTab].interactable = true;
        this.NowTab = tab;
        this.BG.sprite = this.TabBG[this.NowTab];
        this.Tabs[this.NowTab].SetActive(true);
        this.TabButtons[this.NowTab].interactable = false;
    }

    private void OnLB() {
        // Count is added so the left operand stays non-negative, since C# % keeps the dividend's
        // sign. With 3 tabs, tab 0 goes to 2.
        this.SetTab((this.NowTab + this.Tabs.Count - 1) % this.Tabs.Count);
    }

    private void OnRB() {
        // Wraps from the last tab to the first, e.g. 2 to 0 with 3 tabs.
        this.SetTab((this.NowTab + 1) % this.Tabs.Count);
    }

    protected override void OpenInternal() {
        this.Init();
    }

    private void Init() {
        // Reopening must not rebuild, since InitPerf and InitData add children without clearing
        // them.
        if (this.IsInit) {
            return;
        }

        this.Header.SetBuildParam(new Dictionary<string, string>() { 
            { "team", Store.Global.Get<TeamInfo>(0).Name },
        });
        this.IsInit = true;
        this.SetTab(0);
        this.InitPerf();
        this.InitData();
    }

    private void InitPerf() {
        var team = Store.Global.Get<TeamInfo>(0);
        var competitions = Store.Global.Query<Competition>(
            c => c.Teams.Contains(team)
        );
        competitions.Reverse();
        List<Competition> winner = competitions.Where(c => c.Winner == team).ToList();
        List<Competition> second = competitions.Where(c => c.Second == team).ToList();
        // League labels count League competitions, and the Worlds labels count Tournament ones,
        // among those won or finished second.
        this.LeagueWin.SetBuildParam(new Dictionary<string, string>() {
            { "value", $"{winner.OfType<League>().Count()}" },
        });
        this.LeagueSecond.SetBuildParam(new Dictionary<string, string>() {
            { "value", $"{second.OfType<League>().Count()}" },
        });
        this.WorldsWin.SetBuildParam(new Dictionary<string, string>() {
            { "value", $"{winner.OfType<Tournament>().Count()}" },
        });
        this.WorldsSecond.SetBuildParam(new Dictionary<string, string>() {
            { "value", $"{second.OfType<Tournament>().Count()}" },
        });
        foreach (var c in competitions) {
            var slot = GameObject.Instantiate(this.PerfPrefab);
            slot.GetComponent<HistoryPerfSlot>().Init(c);
            slot.transform.SetParent(this.PerfContainer, false);
        }
    }

    /// <summary>
    /// Every comparer sorts ascending, and IsDesc reverses the whole list afterwards. List.Sort is
    /// not stable, so ties have no guaranteed order.
    /// </summary>
    private void SortChamps(List<string> champs) {
        EventData saved = Store.Global.Get<EventData>(0);
        switch (this.SortingCategory) {
            case ChampStatPanel.SortCategory.Name:
                champs.Sort((l, r) => {
                    // Compares the localized display names, so the order follows the current
                    // language.
                    var il = I18n.Info.Table.Get($"champion.{l.ToEnLower()}");
                    var ir = I18n.Info.Table.Get($"champion.{r.ToEnLower()}");
                    return il.CompareTo(ir);
                });
                break;
            case ChampStatPanel.SortCategory.WinRate:
                champs.Sort((l, r) => {
                    var lw = saved.GetInt($"Ending/Champ/{l}/Win");
                    var ll = saved.GetInt($"Ending/Champ/{l}/Lose");
                    var rw = saved.GetInt($"Ending/Champ/{r}/Win");
                    var rl = saved.GetInt($"Ending/Champ/{r}/Lose");
                    // The divisor is at least 1, so a champion with no games gets 0 rather than a
                    // division by zero. For example, 3 wins and 1 loss give 75.
                    var lr = lw * 100f / Mathf.Max((lw + ll), 1);
                    var rr = rw * 100f / Mathf.Max((rw + rl), 1);
                    // Equal rates are broken by games played: 3-1 and 6-2 both give 75, and 6-2
                    // sorts later, so it comes first when descending.
                    return lr == rr ? (lw + ll).CompareTo(rw + rl) : lr.CompareTo(rr);
                });
                break;
            case ChampStatPanel.SortCategory.Pick:
                champs.Sort((l, r) => {
                    var lw = saved.GetInt($"Ending/Champ/{l}/Win");
                    var ll = saved.GetInt($"Ending/Champ/{l}/Lose");
                    var rw = saved.GetInt($"Ending/Champ/{r}/Win");
                    var rl = saved.GetInt($"Ending/Champ/{r}/Lose");
                    return (lw + ll).CompareTo(rw + rl);
                });
                break;
            case ChampStatPanel.SortCategory.Win:
                champs.Sort((l, r) => {
                    var lw = saved.GetInt($"Ending/Champ/{l}/Win");
                    var rw = saved.GetInt($"Ending/Champ/{r}/Win");
                    return lw.CompareTo(rw);
                });
                break;
            case ChampStatPanel.SortCategory.Lose:
                champs.Sort((l, r) => {
                    var ll = saved.GetInt($"Ending/Champ/{l}/Lose");
                    var rl = saved.GetInt($"Ending/Champ/{r}/Lose");
                    return ll.CompareTo(rl);
                });
                break;
            case ChampStatPanel.SortCategory.Rate:
                champs.Sort((l, r) => {                        
                    var lk = saved.GetInt($"Ending/Champ/{l}/Kill");
                    var ld = saved.GetInt($"Ending/Champ/{l}/Death");
                    var la = saved.GetInt($"Ending/Champ/{l}/Assist");
                    var rk = saved.GetInt($"Ending/Champ/{r}/Kill");
                    var rd = saved.GetInt($"Ending/Champ/{r}/Death");
                    var ra = saved.GetInt($"Ending/Champ/{r}/Assist");
                    // Rate is (kills + assists) / deaths. With zero deaths it becomes (kills +
                    // assists) * 1.2 instead: 5 kills and 3 assists with no deaths give 9.6, while
                    // the same with 2 deaths gives 4.
                    float lr = lk + la;
                    float rr = rk + ra;
                    if (ld == 0) {
                        lr *= 1.2f;
                    } else {
                        lr /= ld;
                    }
                    if (rd == 0) {
                        rr *= 1.2f;
                    } else {
                        rr /= rd;
                    }
                    return lr.CompareTo(rr);
                });
                break;
        }
        if (this.IsDesc) {
            champs.Reverse();
        }
    }

    private void InitData() {
        var dd = Store.Global.Get<EventData>(0);
        var win = dd.GetInt("Ending/Win");
        var lose = dd.GetInt("Ending/Lose");
        // The win rate is formatted with two decimals, with a divisor of at least 1. So 7 wins and
        // 3 losses show 70.00, and no games show 0.00.
        this.Total.SetBuildParam(new Dictionary<string, string>() {
            { "match", $"{win + lose}" }, 
            { "win", $"{win}" }, 
            { "lose", $"{lose}" }, 
            { "win_rate", $"{win * 100f / Mathf.Max(1, win + lose):0.00}" }, 
        });
        this.WinStreak.SetBuildParam(new Dictionary<string, string>() { 
            { "value", $"{dd.GetInt("Ending/MaxWinStreak")}" },
        });
        this.LoseStreak.SetBuildParam(new Dictionary<string, string>() { 
            { "value", $"{dd.GetInt("Ending/MaxLoseStreak")}" },
        });
        this.MaxKill.SetBuildParam(new Dictionary<string, string>() { 
            { "value", $"{dd.GetInt("Ending/MaxKill")}" },
        });

        // The headers receive this panel together with the current category and direction.
        foreach (var s in this.StatHeader) {
            s.Init(this, this.SortingCategory, this.IsDesc);
        }

        // Only champions of the patch stored in TodayData are listed.
        List<string> champs = (
            from c in Store.Global.Config.Game.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch)
            select c.Name
        ).ToList();

        this.SortChamps(champs);

        // n is the 1-based position after sorting, passed to each slot.
        int n = 1;
        foreach (var c in champs) {
            var slot = GameObject.Instantiate(this.StatPrefab);
            slot.GetComponent<HistoryStatSlot>().Init(n, c);
            slot.transform.SetParent(this.StatContainer, false);
            n += 1;
        }
    }
}
}
