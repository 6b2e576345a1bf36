/*
 * Popup where one athlete's streaming mission is chosen. Open(athlete) stores the athlete.
 * OpenAfter rebuilds the mission slots, clicks the first one, and starts the athlete scenario.
 * Each slot calls Select, which keeps the chosen probability and reward range. StartStreaming
 * passes these to StreamingProgress, while Close returns to athlete selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StreamingMissionSelect : Ver2.PopupWindow
{
    public StreamingConfig Config;
    public StreamingAthleteSelect AthleteSelect;
    public StreamingProgress Progress;
    public I18nLabel State;
    public GameObject Scenario;
    public Transform MissionContainer;
    public GameObject MissionPrefab;
    public List<GameObject> Missions;
    public I18nLabel Prob;
    public I18nLabel Reward;
    public Text Gold;

    /// <summary>
    /// Drawn once in Start and reused on every open, so a given athlete sees the same missions for
    /// the life of this component.
    /// </summary>
    int Seed;
    [System.NonSerialized]
    Athlete Info;
    int SelectedProb;
    RangeInfo SelectedReward;

    void Update() {
        TodayData today = Store.Global.Get<TodayData>(0);
        Gold.text = $"{today.Gold}";
    }

    void Start() {
        // The integer overload excludes the upper bound, so values run from 0 to 9,999,999.
        Seed = Random.Range(0, 10000000);
    }

    public void Open(Athlete athlete) {
        Info = athlete;
        Open();
    }

    override protected void OpenAfter() {
        State.SetBuildParam(new Dictionary<string, string>() {
            { "name", Info.Name }
        });

        InitMissions();
        // Selecting slot 0 fills the Prob and Reward labels and sets SelectedProb and
        // SelectedReward, so StartStreaming has values even without a click.
        Missions[0].GetComponent<StreamingMissionSlot>().Click();

        //선수
        Scenario.GetComponent<HairMover>().Init(Info);
        Scenario.SetActive(true);
        Scenario.GetComponent<StreamingAthlete>().Init();
        Scenario.GetComponent<StreamingAthlete>().Move();
    }

    void InitMissions() {
        // The seed combines Seed with the athlete's ID, so each athlete gets a fixed but different
        // mission set.
        var rand = new RandomWrapper(Seed + Info.ID);

        foreach (var m in Missions) {
            // Old slots are destroyed and the list is emptied, so reopening the window does not
            // stack new slots onto old ones.
            Destroy(m);
        }
        Missions.Clear();

        // Slot 0 always uses mission type 0 at difficulty 0.
        AddMission(rand, 0, 0, 0);  //기본 멘트

        // Types 1 to Options.Count - 1 are shuffled, and the first three fill slots 1 to 3 with
        // difficulties 0, 1 and 2. With 6 options, a shuffle of [4,2,5,1,3] gives types 4, 2 and
        // 5. Fewer than 4 options makes missionOrder[i] go out of range.
        var missionOrder = new List<int>();
        for (var i = 1; i < Config.Options.Count; i++) {
            missionOrder.Add(i);
        }
        rand.Shuffle(missionOrder);
        for (var i = 0; i < 3; i++) {
            AddMission(rand, i + 1, missionOrder[i], i);
        }
    }

    void AddMission(IRandomInterface rand, int idx, int type, int difficult) {
        // The probability is capped at 100 before the reward is derived from it. The
        // rand-consuming calls run in this order for each mission, so reordering them changes what
        // a seed produces.
        var prob = Mathf.Min(100, Config.GetProb(rand, Info, type, difficult));
        var value = Config.GetValue(rand, type, difficult);
        var reward = Config.GetReward(Info, prob);

        var mission = Instantiate(MissionPrefab);
        mission.transform.SetParent(MissionContainer, false);
        mission.GetComponent<StreamingMissionSlot>().Init(this, idx, type, prob, value, reward);
        Missions.Add(mission);
    }

    public void Select(int idx, int prob, RangeInfo reward) {
        SelectedProb = prob;
        SelectedReward = reward;

        // A slot's idx equals its list position because slots are added in index order, so only
        // the clicked slot is highlighted.
        for (var i = 0; i < Missions.Count; i++) {
            Missions[i].GetComponent<UIHover>().Focused = (i == idx);
        }

        Prob.SetBuildParam(new Dictionary<string, string>() {
            { "value", $"{prob}" }
        });
        Reward.SetBuildParam(new Dictionary<string, string>() {
            { "min", $"{reward.Min}" },
            { "max", $"{reward.Max}" },
        });
    }

    public void StartStreaming() {
        // base.Close bypasses this class's Close, so the scenario stays visible and athlete
        // selection is not reopened while progress runs.
        base.Close();
        Info.PlayStreaming = true;
        Progress.Open(Info, SelectedProb, SelectedReward);
    }

    override public void Close() {
        base.Close();
        Scenario.SetActive(false);
        Scenario.GetComponent<Animator>().SetBool("Move", false);
        Scenario.GetComponent<Animator>().SetBool("Gaming", false);
        AthleteSelect.Open();
    }
}
