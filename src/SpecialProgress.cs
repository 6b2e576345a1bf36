/*
 * Plays the animated result screen for one special training and applies the training to the
 * athlete before any animation starts. Open stores the athlete and the chosen index and sub, and
 * OpenAfter then calls InitTrainingData. That method either adds training exp to attack, defence
 * or one champion, or moves a champion's exp to a newly drawn champion. It records the values
 * before and after in fields. ProgressRoutine runs a three-second sparring animation and a filling
 * gauge, then DoneStatRoutine or DoneChangeRoutine reads those fields to show the result and may
 * roll a bonus "great" outcome. Close is refused until Done has been made interactable at the end
 * of ProgressRoutine.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Syvovan.UI;

/// <summary>
/// Popup opened by SpecialTrainingSelect.StartTraining after the cost has already been paid.
/// </summary>
public class SpecialProgress : Ver2.PopupWindow
{
    // Config
    public SpecialTrainingConfig Training;
    public Config Config;
    public UILayoutConfig Layout;

    // Reference
    public RectTransform Gauge;
    public RectTransform Bar;
    public Text Gold;
    public Button Done;
    /// <summary>
    /// Weekly panel reopened by Close once the result has been shown.
    /// </summary>
    public WeeklyPanel Panel;

    public GameObject Athlete;
    public GameObject Coach;
    public GameObject SpecialCamera;
    public Transform MyPos;
    public Transform EnemyPos;
    /// <summary>
    /// Champion views spawned for the sparring animation; Close destroys both, and MyChamp0
    /// replaces MyChamp on every round.
    /// </summary>
    GameObject MyChamp;
    GameObject EnemyChamp;

    public GameObject StatDone;
    public GameObject StatUp;
    public I18nLabel StatName;
    public GameObject StatAttack;
    public GameObject StatDefence;
    public GameObject StatChampion;
    public RectTransform StatDoneBG;
    public RectTransform StatGreenGauge;
    public RectTransform StatYellowGauge;
    public I18nLabel StatGetResult;
    public Text StatValue;

    public GameObject ChangeDone;
    public Image Pre;
    public Image After;
    public I18nLabel ChangePreName;
    public Text ChangePreValue;
    public I18nLabel ChangeAfterName;
    public Text ChangeAfterValue;
    public I18nLabel ChangeResult;

    public GameObject Progress;

    public I18nLabel State;

    public GameObject SuperEffect;
    public GameObject StatGreat;
    public GameObject ChangeGreat;

    // Non Serialized
    [NonSerialized]
    Athlete Info;
    /// <summary>
    /// Index 2 and above selects the champion at Info.GetExps()[Index - 2]; sub codes are the ones
    /// listed in TrainingType.
    /// </summary>
    int Index = 0;
    int Sub = 0;
    /// <summary>
    /// Champion names, or "attack"/"defence", before and after training; for exp training both hold
    /// the same name.
    /// </summary>
    string PreStat;
    string AfterStat;
    /// <summary>
    /// Snapshots taken in InitTrainingData; the result routines animate from the Pre values to the
    /// After values rather than rereading the athlete.
    /// </summary>
    float PreExp;
    int PreValue;
    float AfterExp;
    int AfterValue;

    /// <summary>
    /// Entry point used by SpecialTrainingSelect; the fields must be set before Open so that
    /// OpenAfter can use them.
    /// </summary>
    public void Open(Athlete athlete, int index, int sub)
    {
        Info = athlete;
        Index = index;
        Sub = sub;

        Open();
    }


    /// <summary>
    /// Label key passed as the "training" parameter of State; Index 0 and 1 ignore Sub.
    /// </summary>
    string TrainingType
    {
        get
        {
            // index 0 : Attack
            // index 1 : Defence
            // index 2~7 : Class Champion
            // sub 0 : Plus Exp
            // sub 1 : Random Change
            // sub 2 : Melee Change
            // sub 3 : Range Change
            // sub 4 : Magician Change
            // sub 5 : Priest Change
            // sub 6 : Assasin Change

            if (Index == 0) return "weekly.stat.attack";
            else if (Index == 1) return "weekly.stat.defence";
            else
            {
                switch (Sub)
                {
                case 0: return "weekly.stat.exp";
                case 1: return "weekly.stat.exp_change.random";
                case 2: return "weekly.stat.exp_change.melee";
                case 3: return "weekly.stat.exp_change.ranger";
                case 4: return "weekly.stat.exp_change.magician";
                case 5: return "weekly.stat.exp_change.priest";
                case 6: return "weekly.stat.exp_change.assassin";
                }
            }

            // Reached only for a champion index whose Sub is outside 0 to 6.
            return "";
        }
    }

    /// <summary>
    /// Runs InitTrainingData before the coroutine starts, so the athlete is already changed when
    /// the animation begins; the spawned champions in ProgressRoutine depend on PreStat and
    /// AfterStat set here.
    /// </summary>
    protected override void OpenAfter()
    {
        GetComponent<Ver2.AthleteBrief>().Init(Info);

        // Direct call fills the gold label at once instead of waiting for the next frame.
        Update();

        // Locks Close until ProgressRoutine finishes.
        Done.interactable = false;

        StatDone.SetActive(false);
        ChangeDone.SetActive(false);
        Progress.SetActive(true);
        State.SetBuildParam(new Dictionary<string, string>
        {
            { "training", TrainingType },
        });

        InitTrainingData();

        // Empties the progress bar, which ProgressRoutine then grows to the Gauge width.
        Bar.sizeDelta = new Vector2(0, Bar.sizeDelta.y);

        StartCoroutine(ProgressRoutine());
    }

    /// <summary>
    /// Applies the training to Info and records the before and after exp and value; Sub 0 adds exp,
    /// and any other Sub changes a champion.
    /// </summary>
    void InitTrainingData()
    {
        if (Sub == 0)
        {
            // Plus Exp
            if (Index == 0)
            {
                PreStat = AfterStat = "attack";

                PreExp = Info.GetRawStat().Attack.StatExp;
                PreValue = Info.Attack;

                // Exp gained depends on the athlete's age and potential and on the config's normal
                // reward; the bonus roll later uses Training.SuperGet the same way.
                Info.AddAttackExp(Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.Get));

                AfterExp = Info.GetRawStat().Attack.StatExp;
                AfterValue = Info.Attack;
            }
            else if (Index == 1)
            {
                PreStat = AfterStat = "defence";

                PreExp = Info.GetRawStat().Defence.StatExp;
                PreValue = Info.Defence;

                Info.AddDefenceExp(Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.Get));

                AfterExp = Info.GetRawStat().Defence.StatExp;
                AfterValue = Info.Defence;
            }
            else
            {
                // Champion training reads ChampExp from the raw stat and the displayed value from
                // GetExp under the same name.
                PreStat = AfterStat = Info.GetExps()[Index - 2].Name;
                PreExp = Info.GetRawStat().GetRawExp(PreStat).Value.ChampExp;
                PreValue = Info.GetExp(PreStat);

                Info.AddChampionExp(PreStat, Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.Get));

                AfterExp = Info.GetRawStat().GetRawExp(PreStat).Value.ChampExp;
                AfterValue = Info.GetExp(AfterStat);
            }

            return;
        }

        // Change path: the current champion's exp is moved to another champion drawn by
        // GetChanged.
        PreStat = Info.GetExps()[Index - 2].Name;
        PreValue = Info.GetExp(PreStat);

        // Sub 1 becomes 0, meaning any category, and Subs 2 to 6 become categories 1 to 5.
        AfterStat = GetChanged(Sub - 1);
        var champ = Info.GetRawExps().Find(e => e.Name == PreStat);
        // Integer Random.Range excludes its upper bound, so the new value lies between a quarter
        // and a half of the old Champ value, and is at least 1. For example, Champ 10 gives
        // Range(2, 6), which is 2 to 5; Champ 1 gives Range(0, 1), which is 0 and is raised to 1.
        AfterValue = Mathf.Max(1, UnityEngine.Random.Range(champ.Value.Champ / 4, (champ.Value.Champ / 2) + 1));
        Info.ChangeChampionExp(PreStat, AfterStat, AfterValue);
        // Reread after the change so that the screen shows the value the athlete actually holds.
        AfterValue = Info.GetExp(AfterStat);
    }

    /// <summary>
    /// Draws a random champion from the current patch, excluding PreStat and any champion the
    /// athlete already has exp in.
    /// </summary>
    string GetChanged(int sub)
    {
        var patch = Store.Global.Get<TodayData>().Patch;
        // The AfterStat exception matters once the change is applied: the athlete then owns
        // AfterStat, so without it MyChamp0 could no longer draw it during the animation rounds.
        var list = Config.Game.GetChampionsByPatch(patch).Where(c => c.Name != PreStat).Where(c => Info.GetRawExps().All(has => c.Name == AfterStat || has.Name != c.Name)).ToList();
        // A nonzero sub is a category number, so only champions of that category remain.
        if (sub != 0)
        {
            list = list.Where(c => c.Category == (ChampionCategory)sub).ToList();
        }

        // SpecialTrainingSelect hides category slots that have no candidate, so a category with an
        // empty list is not offered.
        return list.RandomSelect(new UnityRandom()).Name;
    }

    /// <summary>
    /// Unity calls this every frame, keeping the gold label current.
    /// </summary>
    void Update()
    {
        var today = Store.Global.Get<TodayData>();
        Gold.text = $"{today.Gold}";
    }

    /// <summary>
    /// Destroys the spawned views and returns to the weekly panel, in that order, after hiding the
    /// training camera.
    /// </summary>
    public override void Close()
    {
        // Ignored while the result is still animating.
        if (!Done.IsInteractable()) return;

        Destroy(MyChamp);
        Destroy(EnemyChamp);

        base.Close();

        SpecialCamera.SetActive(false);
        Panel.Open();
    }

    /// <summary>
    /// Uses the champion's view prefab, drawn on the Foreground sorting layer so it appears over
    /// the scene.
    /// </summary>
    private GameObject SpawnChampion(string champ)
    {
        var ret = Instantiate(Config.GetEntityViewInfo(champ).ViewPrefab);
        ret.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";

        return ret;
    }

    private GameObject SpawnRandomChampion()
    {
        var patch = Store.Global.Get<TodayData>().Patch;
        var list = Config.Game.GetChampionsByPatch(patch);
        return SpawnChampion(list.RandomSelect(new UnityRandom()).Name);
    }

    delegate GameObject ProgressChamp(int idx);
    /// <summary>
    /// Each loop takes 0.1 + 0.6 + 0.3 = 1.0 seconds and subtracts 1 from time, so a time of 3
    /// gives three exchanges with idx 0, 1 and 2, matching the three-second gauge. The delegates
    /// are asked for fresh attacker and defender objects every round.
    /// </summary>
    private IEnumerator AniRoutine(ProgressChamp getAttack, ProgressChamp getDefence, float time)
    {
        int idx = 0;
        while (time > 0.0f)
        {
            var attack = getAttack(idx);
            var defence = getDefence(idx);

            yield return new WaitForSeconds(0.1f);

            attack.GetComponent<Animator>().SetTrigger("Attack");
            
            yield return new WaitForSeconds(0.6f);
            defence.GetComponent<Animator>().SetTrigger("Hit");
            defence.GetComponent<ChampionView>().HandleFlash(new FlashEvent(-1, -1, Color.white));

            yield return new WaitForSeconds(0.3f);
            time -= 1.0f;
            idx++;
        }
    }

    private IEnumerator ProgressRoutine()
    {
        // A single random opponent, mirrored to face MyPos, stays for all three rounds.
        EnemyChamp = SpawnRandomChampion();
        EnemyChamp.GetComponent<SpriteRenderer>().flipX = true;
        // The view is disabled so that only the triggers sent by AniRoutine animate it.
        EnemyChamp.GetComponent<ChampionView>().enabled = false;
        if (EnemyChamp.GetComponent<ChampionView>().ShieldRange) EnemyChamp.GetComponent<ChampionView>().ShieldRange.SetActive(false);
        EnemyChamp.transform.position = EnemyPos.position;

        // Builds this round's own champion. Attack and defence show a random champion, exp
        // training shows the trained champion, and a change shows random candidates before the
        // real result.
        ProgressChamp MyChamp0 = (order) =>
        {
            // Each round replaces the previous champion, so only one stays in the scene.
            if (MyChamp)
            {
                Destroy(MyChamp);
            }

            if (Index < 2)
            {
                MyChamp = SpawnRandomChampion();
            }
            else if (Sub == 0)
            {
                MyChamp = SpawnChampion(PreStat);
            }
            else
            {
                // order 2 is the last of the three rounds, so the animation ends on the champion
                // actually gained.
                if (order == 2)
                {
                    MyChamp = SpawnChampion(AfterStat);
                }
                else
                {
                    MyChamp = SpawnChampion(GetChanged(Sub - 1));
                }
            }

            MyChamp.transform.position = MyPos.position;
            MyChamp.GetComponent<ChampionView>().enabled = false;
            if (MyChamp.GetComponent<ChampionView>().ShieldRange) MyChamp.GetComponent<ChampionView>().ShieldRange.SetActive(false);
            return MyChamp;
        };

        ProgressChamp EnemyChamp0 = (idx) => EnemyChamp;

        // Defence training (Index 1) makes the athlete's champion take the hits; every other index
        // makes it attack.
        if (Index != 1) StartCoroutine(AniRoutine(MyChamp0, EnemyChamp0, 3));
        else StartCoroutine(AniRoutine(EnemyChamp0, MyChamp0, 3));

        Coach.GetComponent<Animator>().SetBool("Blame", true);
        // The bar fills linearly over 3 seconds while the coach shows the Blame animation;
        // AniRoutine runs in parallel and is not awaited.
        yield return UIAnimations.Ease(0.0f, Gauge.sizeDelta.x, EasingFunction.Ease.Linear, 3.0f, (w) =>
        {
            Bar.sizeDelta = new Vector2(w, Bar.sizeDelta.y);
        });
        Coach.GetComponent<Animator>().SetBool("Blame", false);

        // Sub 0 is exp training and shows the stat panel; every other sub shows the
        // champion-change panel.
        if (Sub == 0)
        {
            yield return DoneStatRoutine();
        }
        else
        {
            yield return DoneChangeRoutine();
        }

        // Only now can Close run.
        Done.interactable = true;
        GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    /// <summary>
    /// Shows the exp gain on the stat panel; RenderStat takes the gain as an offset from PreExp,
    /// where each whole unit is one point of value.
    /// </summary>
    IEnumerator DoneStatRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        string stat = "";

        Progress.SetActive(false);
        StatDone.SetActive(true);
        StatGetResult.gameObject.SetActive(false);
        StatGreat.SetActive(false);

        if (Index == 0)
        {
            StatName.text = "athlete.stat.attack";
            StatAttack.SetActive(true);
            StatDefence.SetActive(false);
            StatChampion.SetActive(false);
            stat = I18n.Info.Table.Get("athlete.stat.attack");
        }
        else if (Index == 1)
        {
            StatName.text = "athlete.stat.defence";
            StatAttack.SetActive(false);
            StatDefence.SetActive(true);
            StatChampion.SetActive(false);
            stat = I18n.Info.Table.Get("athlete.stat.defence");
        }
        else
        {
            StatName.text = $"champion.{PreStat.ToLower()}";
            StatAttack.SetActive(false);
            StatDefence.SetActive(false);
            StatChampion.SetActive(true);
            var champ = Config.GetEntityViewInfo(PreStat);
            StatChampion.GetComponent<Image>().sprite = champ.ViewPrefab.GetComponent<SpriteRenderer>().sprite;
            stat = I18n.Info.Table.Get($"champion.{PreStat.ToLower()}");
        }

        float startExp = PreExp;
        // Level-ups are added back as whole units. For example, PreExp 0.7 and PreValue 10 that
        // become AfterExp 0.2 and AfterValue 11 give endExp 1.2, so the animated gain is 0.5.
        float endExp = AfterExp + (AfterValue - PreValue);
        
        RenderStat(0.0f);

        yield return new WaitForSeconds(0.5f);

        StatGetResult.gameObject.SetActive(true);
        // The message about a raised value is used only when the value went up; otherwise the
        // exp-only message is used.
        if (PreValue < AfterValue)
        {
            StatGetResult.text = "weekly.stat.done.value";
        }
        else
        {
            StatGetResult.text = "weekly.stat.done.exp";
        }

        StatGetResult.SetBuildParam(new Dictionary<string, string> {
            { "stat", stat },
            { "name", Info.Name },
        });

        yield return UIAnimations.Ease(0.0f, endExp - startExp, EasingFunction.Ease.EaseOutExpo, 1.2f, (v) => RenderStat(v));

        // Is Great
        if (UnityEngine.Random.Range(0.0f, 1.0f) > Training.SuperProb) yield break;

        // Bonus branch, reached when the random draw is at most SuperProb: extra exp from SuperGet
        // is added to the athlete here, and the gauge continues from where the normal gain
        // stopped.
        StatGetResult.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        float superPreExp = 0.0f;
        int superPreValue = 0;
        if (Index == 0)
        {
            Info.AddAttackExp(Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.SuperGet));
            superPreExp = Info.GetRawStat().Attack.StatExp;
            superPreValue = Info.Attack;
        }
        else if (Index == 1)
        {
            Info.AddDefenceExp(Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.SuperGet));
            superPreExp = Info.GetRawStat().Defence.StatExp;
            superPreValue = Info.Defence;
        }
        else
        {
            Info.AddChampionExp(PreStat, Config.Growth.GetTrainingExp(Info.Age, Info.Potential, Training.SuperGet));
            superPreExp = Info.GetRawStat().GetRawExp(PreStat).Value.ChampExp;
            // Reads AfterStat, which InitTrainingData set equal to PreStat for exp training.
            superPreValue = Info.GetExp(AfterStat);
        }

        Athlete.GetComponent<Animator>().SetBool("Great", true);
        SuperEffect.SetActive(true);
        StartCoroutine(GreatSuccessRoutine(StatGreat, 1.2f));
        // The end offset uses the same whole-unit formula as endExp, measured from startExp, so
        // the bar continues from the earlier end point.
        yield return UIAnimations.Ease(endExp - startExp, superPreExp + (superPreValue - PreValue) - startExp, EasingFunction.Ease.EaseOutExpo, 1.2f, (v) => RenderStat(v));
        Athlete.GetComponent<Animator>().SetBool("Great", false);
        SuperEffect.SetActive(false);
    }

    /// <summary>
    /// Pops the "great" badge by easing its scale from 0 to 1 with an elastic overshoot.
    /// </summary>
    IEnumerator GreatSuccessRoutine(GameObject target, float time)
    {
        target.SetActive(true);
        target.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        yield return UIAnimations.Ease(0.0f, 1.0f, EasingFunction.Ease.EaseOutElastic, time, (s) =>
        {
            target.transform.localScale = new Vector3(s, s, s);
        });
    }

    /// <summary>
    /// Draws the gauge for PreExp plus the gained amount: green is the exp held before training,
    /// and yellow is the new gain. For PreExp 0.7, PreValue 10 and an addedRatio of 0.2, the total
    /// 0.9 shows 10 in white, green at 0.7 and yellow at 0.2 starting after the green. An
    /// addedRatio of 0.5 gives 1.2, which shows 11 in yellow with an empty green bar and a yellow
    /// bar of 0.2.
    /// </summary>
    void RenderStat(float addedRatio)
    {
        float preExp = PreExp + addedRatio;
        StatUp.SetActive(preExp > 1.0f);
        StatValue.text = $"{Mathf.FloorToInt(PreValue + preExp)}";

        // Until the total passes 1, the green part is the old exp.
        float width = PreExp;
        if (preExp > 1)
        {
            StatValue.color = Layout.GetColor("MainSelectedYellow");
            width = 0;
            // After a level-up only the fractional part remains, and the green part is dropped
            // because the old exp now belongs to a finished level.
            preExp -= Mathf.FloorToInt(preExp);
        }
        else
        {
            StatValue.color = Layout.GetColor("White");
        }

        float doneWidth = StatDoneBG.rect.width;

        // Green width is capped at the total, and yellow starts where the green ends.
        StatGreenGauge.sizeDelta = new Vector2(doneWidth * Mathf.Min(width, preExp), StatGreenGauge.sizeDelta.y);
        StatYellowGauge.sizeDelta = new Vector2(doneWidth * Mathf.Max(preExp - width, 0), StatYellowGauge.sizeDelta.y);
        StatYellowGauge.anchoredPosition = new Vector2(doneWidth * Mathf.Min(width, preExp), StatYellowGauge.anchoredPosition.y);
    }

    /// <summary>
    /// Shows the champion before and after the change with their values, then may roll the bonus.
    /// </summary>
    IEnumerator DoneChangeRoutine()
    {
        yield return new WaitForSeconds(0.3f);
        Progress.SetActive(false);
        ChangeDone.SetActive(true);
        ChangeGreat.SetActive(false);

        ChangeResult.gameObject.SetActive(true);

        Pre.sprite = Config.GetEntityViewInfo(PreStat).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        After.sprite = Config.GetEntityViewInfo(AfterStat).ViewPrefab.GetComponent<SpriteRenderer>().sprite;
        ChangePreName.text = $"champion.{PreStat.ToLower()}";
        // PreValue is the old champion's value before the change, and AfterValue is the new
        // champion's value after it.
        ChangePreValue.text = $"{PreValue}";
        ChangeAfterName.text = $"champion.{AfterStat.ToLower()}";
        ChangeAfterValue.text = $"{AfterValue}";

        ChangeResult.SetBuildParam(new Dictionary<string, string> {
            { "champion", $"champion.{AfterStat.ToLower()}" },
            { "name", Info.Name },
        });

        yield return new WaitForSeconds(1.1f);

        // Is Great
        if (UnityEngine.Random.Range(0.0f, 1.0f) > Training.SuperProb) yield break;

        ChangeResult.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        Athlete.GetComponent<Animator>().SetBool("Great", true);
        SuperEffect.SetActive(true);
        StartCoroutine(GreatSuccessRoutine(ChangeGreat, 1.2f));
        
        // The bonus adds 3 exp to the new champion, and the label counts from AfterValue up to
        // AfterValue + 3.
        Info.AddExp(AfterStat, 3);
        yield return UIAnimations.Ease(AfterValue, AfterValue + 3, EasingFunction.Ease.EaseOutExpo, 1.2f, (v) => ChangeAfterValue.text = $"{Mathf.RoundToInt(v)}");
        Athlete.GetComponent<Animator>().SetBool("Great", false);
        SuperEffect.SetActive(false);
    }
}
