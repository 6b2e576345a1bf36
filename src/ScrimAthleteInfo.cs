/*
 * Shows an athlete's details in the scrim window, on top of the stat slot base class. Init runs
 * the base setup first, then clears the champion choice, and then builds the condition label, the
 * property grid and a horizontal row of champion slots. SetChampion adds the chosen champion's
 * experience to the shown attack and defence and marks the matching slot's indicator.
 */
using System.Collections.Generic;
using UnityEngine;
using Syvovan.UI;

/*
 * 一般對抗視窗中選手資料
 * 提供訪問和設置部份
 */
public class ScrimAthleteInfo : AthleteStatSlot
{
    public Config Config;
    public ConditionLabel Condition;
    public Transform ChampionList;
    public GameObject ChampionSlotPrefab;
    public GridContainer Properties;
    public GameObject PropertyPrefab;

    public Color EquipColor;
    public Color ChampColor;

    private bool SelectedState;

    // 目前已被選擇的
    private string Selected;

    private readonly List<GameObject> Champions = new List<GameObject>();

    public void SetChampion(string champ)
    {
        Selected = champ;

        // The experience for the chosen champion is added to both attack and defence. For example,
        // attack 50 with experience 3 shows "53" followed by a small "(+3)" in ChampColor.
        var exp = GetInfo().GetExp(champ);
        InitAttack(GetInfo().Attack, exp);
        InitDefence(GetInfo().Defence, exp);

        foreach (var objs in Champions)
        {
            // Passing true finds the indicator even while it is hidden, which it is after every
            // earlier call.
            var indi = objs.GetComponentInChildren<SelectedIndicator>(true);
            indi.gameObject.SetActive(false);
            indi.Used = SelectedState;
            // Every indicator is first hidden with Used set from SelectedState; only the slot
            // whose ChampKey matches is shown, with Used cleared.
            if (objs.GetComponent<ScrimChampion>().ChampKey == champ)
            {
                indi.Used = false;
                indi.gameObject.SetActive(true);
            }
        }
    }

    private void InitAttack(int value, int champ)
    {
        Attack.text = string.Format("{0}", value + champ);
        if (champ > 0)
            Attack.text += string.Format("<color=#{0}><size=6>(+{1})</size></color>",
                ColorUtility.ToHtmlStringRGB(ChampColor), champ);
    }

    private void InitDefence(int value, int champ)
    {
        Defence.text = string.Format("{0}", value + champ);
        if (champ > 0)
            Defence.text += string.Format("<color=#{0}><size=6>(+{1})</size></color>",
            ColorUtility.ToHtmlStringRGB(ChampColor), champ);
    }

    private void Init(Athlete athlete, int condition)
    {
        // Condition and Properties are optional references, and their steps are skipped when they
        // are unset.
        if (Condition)
        {
            Condition.Init(condition, 0);
        }

        if (Properties)
        {
            if (athlete.Properties.Count == 0)
            {
                // An athlete without properties still gets one grid cell, fed a null entry that
                // InitProperty turns into the "null" label key.
                Properties.Init(PropertyPrefab, InitProperty, new List<AthleteProperty> { null });
            }
            else
            {
                Properties.Init(PropertyPrefab, InitProperty, athlete.Properties);
            }
        }

        InitChampions(athlete.GetExps());
    }

    public override void Init(Athlete athlete)
    {
        base.Init(athlete);
        SetChampion("");
        Init(athlete, athlete.Condition);
    }

    private void InitProperty(GameObject obj, AthleteProperty data)
    {
        var name = data == null ? "null" : data.Name;
        obj.GetComponent<I18nLabel>().text = "athlete.property." + name + ".name";
    }

    private void InitChampions(List<ChampionExp> exps)
    {
        // Slots from the previous athlete are destroyed and removed from the list before the new
        // row is built.
        foreach (var g in Champions)
        {
            Destroy(g);
        }

        Champions.Clear();
        var x = 0f;
        foreach (var exp in exps)
        {
            GameObject obj = AddObject(ChampionSlotPrefab, x);
            ScrimChampion champion = obj.GetComponent<ScrimChampion>();
            string name = exp.Name;
            ExpValue value = exp.Value;

            champion.Init(name, value.Champ);
            Champions.Add(obj);
            // Each slot is placed after the previous one's width, so 60-wide slots land at 0, 60
            // and 120.
            x += obj.GetComponent<RectTransform>().rect.width;
        }
    }

    private GameObject AddObject(GameObject prefab, float x)
    {
        GameObject obj = Instantiate(prefab);
        RectTransform rt = obj.GetComponent<RectTransform>();
        rt.SetParent(ChampionList);
        // Scale is reset after SetParent, because that call keeps the world scale by default.
        rt.localScale = new Vector3(1, 1, 1);
        rt.anchoredPosition = new Vector2(x, 0);
        return obj;
    }
}
