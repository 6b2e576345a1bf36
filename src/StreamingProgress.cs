/*
 * Runs one streaming session as coroutines. A chat feed, a progress bar and random donations run
 * together for ProgressTime seconds. Then a roll against the chosen probability decides success or
 * failure and pays the reward range, followed by a one-second burst of chat and donations, a fan
 * gain and one used activity. Gold and the running reward are refreshed from global TodayData
 * every frame. Close is ignored until Done becomes interactable at the end of ProgressRoutine, and
 * after that it reopens the weekly panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StreamingProgress : Ver2.PopupWindow
{
    public Config Config;
    public StreamingConfig StreamingConfig;
    public Syvovan.UI.UILayoutConfig Layout;
    public GameObject Result;
    public RectTransform Gauge;
    public RectTransform Bar;
    public I18nLabel State;
    public Text Reward;
    public Text Gold;
    public Button Done;
    public WeeklyPanel Panel;
    public GameObject Scenario;

    public GameObject ChatPrefab;
    public GameObject DonationPrefab;
    public UIList Chats;
    public List<GameObject> DonationIconPrefab;

    public GameObject StreamingCamera;

    [System.NonSerialized]
    Athlete Info;
    int Prob;
    RangeInfo Range;
    bool InProgress;
    int RewardValue;
    public void Open(Athlete athlete, int prob, RangeInfo range) {
        Info = athlete;
        Prob = prob;
        Range = range;
        // Per-session state is reset, and donation icons left by the previous stream are destroyed
        // before opening.
        RewardValue = 0;
        InProgress = false;
        foreach (var effect in Effects) {
            Destroy(effect);
        }
        Effects.Clear();
        Open();
    }
     
    override protected void OpenAfter() {
        Chats.Clear();
        Done.interactable = false;
        State.SetBuildParam(new Dictionary<string, string>() {
            { "name", Info.Name }
        });
        Result.GetComponent<I18nLabel>().color = Layout.GetColor("White");
        Result.GetComponent<I18nLabel>().text = "weekly.streaming.progress";

        Reward.text = "0";
        Gold.text = $"{Store.Global.Get<TodayData>(0).Gold}";
        Bar.sizeDelta = new Vector2(0, Bar.sizeDelta.y);
        // All three start together. Chat begins after 0.2 s and lasts about ProgressTime, the bar
        // waits 0.5 s before filling, and donations roll for ProgressTime.
        StartCoroutine(ChatRoutine("going", ProgressTime));
        StartCoroutine(ProgressRoutine());
        StartCoroutine(DonationRoutine(ProgressTime, true));
    }

    IEnumerator DonationRoutine(float time, bool effect) {
        float t = 0;

        // Donation amounts come from the range for the participating team's league level.
        var level = Store.Global.Get<TeamInfo>(0).Participating.Info.Level;
        var donationRange = StreamingConfig.DonationReward[level];
        while (true) {
            // One roll every 0.1 s, so a 2.5 s run gives roughly 24 to 25 rolls, depending on
            // float rounding of t.
            yield return new WaitForSeconds(0.1f);
            t += 0.1f;
            if (t >= time) {
                break;
            }

            // The chance per tick is 0.09 plus coef times the square root of Entertainer. A coef
            // of 0.01 with Entertainer 25 gives 0.14, and any sum of 1 or more gives a donation on
            // every tick.
            var p = StreamingConfig.EntertainerDonationCoef * Mathf.Sqrt(Info.Entertainer);
            if (Random.Range(0, 1.0f) <= (0.09f + p)) {
                var reward = donationRange.RandomInt(new UnityRandom());
                RewardValue += reward;
                // Each donation is added both to this session's total and to global gold right
                // away.
                Store.Global.Get<TodayData>(0).Gold += reward;

                Chats.Add<int>(DonationPrefab, (obj, data) => {
                    obj.GetComponent<StreamingDonation>().Init(data);
                }, reward);

                // Icons appear only during the main phase; the post-result bursts pass false.
                if (effect) {
                    AddDonationIcon();
                }
            }
        }
    }

    readonly List<GameObject> Effects = new List<GameObject>();
    void AddDonationIcon() {
        var prefab = DonationIconPrefab.RandomSelect(new UnityRandom());
        var icon = Instantiate(prefab);
        var y = prefab.GetComponent<RectTransform>().anchoredPosition.y;
        icon.transform.SetParent(Gauge, false);
        // The icon is placed at the bar's current filled width, keeping the prefab's own y.
        icon.GetComponent<RectTransform>().anchoredPosition = new Vector2(Bar.sizeDelta.x, y);
        Effects.Add(icon);
    }

    IEnumerator ChatRoutine(string type, float wait) {
        yield return new WaitForSeconds(0.2f);
        // While InProgress is true, Update keeps the chat list scrolled to the end.
        InProgress = true;
        float t = 0;
        while (true) {
            // Gaps between lines are random between 0.05 and 0.11 s. The wait that pushes t past
            // the limit adds no line.
            var w = Random.Range(0.05f, 0.11f);
            yield return new WaitForSeconds(w);
            t += w;
            if (t >= wait) { break; }
            AddChat(type);
        }
        InProgress = false;
    }

    void Update() {
        if (InProgress) {
            Chats.MoveToEnd();
        }

        var today = Store.Global.Get<TodayData>(0);
        Reward.text = $"{RewardValue}";
        Gold.text = $"{today.Gold}";
    }

    void AddChat(string type) {
        var size = I18n.Info.Table.GetSize($"weekly.streaming.chat.{type}");
        // The integer Range excludes size, so r is a valid entry index from 0 to size - 1; a size
        // of 0 gives no valid entry.
        var r = Random.Range(0, size);
        // The champion named in the chat is picked from those available in the current patch.
        var champ = Config.Game.GetChampionsByPatch(Store.Global.Get<TodayData>(0).Patch).RandomSelect(new UnityRandom());
        var format = new I18nString($"weekly.streaming.chat.{type}[{r}]", I18n.Info.Table, false);
        var text = format.Build(new Dictionary<string, string>() {
            { "name", Info.Name },
            { "team", Info.Team.Name },
            { "champion", champ.NameKey }
        });

        Chats.Add<string>(ChatPrefab, (obj, data) => {
            obj.GetComponent<StreamingChat>().Init(data);
        }, text);
        Chats.MoveToEnd();
    }

    const float ProgressTime = 2.5f;

    IEnumerator ProgressRoutine() {
        yield return new WaitForSeconds(0.5f);

        // The bar grows linearly from 0 to the gauge's width over ProgressTime.
        yield return UIAnimations.Ease(0, Gauge.sizeDelta.x, EasingFunction.Ease.Linear, ProgressTime, (float w) => {
            Bar.sizeDelta = new Vector2(w, Bar.sizeDelta.y);
        });
        Chats.MoveToEnd();

        yield return new WaitForSeconds(0.5f);

        var today = Store.Global.Get<TodayData>(0);
        // Range(0, 100) yields 0 to 99, so Prob 100 always succeeds, Prob 0 never does, and Prob
        // 45 succeeds on 45 of the 100 values.
        if (Random.Range(0, 100) < Prob) {
            var gold = Range.RandomInt();
            RewardValue += gold;
            today.Gold += gold;

            Result.GetComponent<I18nLabel>().color = Layout.GetColor("MainSelectedYellow");
            Result.GetComponent<I18nLabel>().text = "weekly.streaming.succeed";
            Scenario.GetComponent<Animator>().SetBool("StreamingSuccess", true);
            // The one-second donation burst runs alongside the result chat, and only the chat is
            // awaited.
            StartCoroutine(DonationRoutine(1, false));
            yield return ChatRoutine("succeed", 1);
        } else {
            Result.GetComponent<I18nLabel>().color = Layout.GetColor("WarnRed");
            Result.GetComponent<I18nLabel>().text = "weekly.streaming.failed";
            Scenario.GetComponent<Animator>().SetBool("StreamingFail", true);
            StartCoroutine(DonationRoutine(1, false));
            yield return ChatRoutine("failed", 1);
        }

        //팬 증가
        var team = Store.Global.Get<TeamInfo>(0);
        // Fan gain is the level's FanIncStreaming times the square root of Entertainer, scaled by
        // a random 0.9 to 1.1 and rounded. For example, 10 times sqrt(16) is 40, so the gain lands
        // between 36 and 44.
        float fan = Store.Global.Config.GetCompetitionConfigByLevel(team.Participating.Info.Level).FanIncStreaming * Mathf.Sqrt(Info.Entertainer);
        fan = fan * Random.Range(0.9f, 1.1f);
        Info.Fan += Mathf.RoundToInt(fan);

        // The activity is consumed only here, after the result. WeeklyPanel refuses new activities
        // once RemainActivity reaches 0.
        today.RemainActivity -= 1;
        today.StreamingCount += 1;
        Done.interactable = true;

        GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    public override void Close() {
        // Close does nothing while the session is still running.
        if (!Done.IsInteractable()) { return; }

        base.Close();
        Scenario.SetActive(false);
        StreamingCamera.SetActive(false);
        Panel.Open();
    }
}
