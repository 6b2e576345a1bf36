/*
 * Renders one athlete's summary into the assigned UI parts: name, look, attack, defence, champion
 * experience grid, condition icon and property labels. Init keeps the athlete so GetInfo can
 * return it, and subclasses extend Init after calling it. Optional parts are skipped when
 * unassigned, while AttackLabel, DefenceLabel and PropertyLabels are used every time.
 */
using System;
using System.Collections.Generic;
using Syvovan;
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Ver2;

public class AthleteInfoSlot : MonoBehaviour
{
    public Config Config;

    public I18nLabel Name;
    public TextMeshProUGUI NamePro;
    public Text AttackLabel;
    public Text DefenceLabel;
    public ConditionLabel Condition;
    public MemberLook Look;
    public GridContainer Champions;
    public GameObject ChampionPrefab;
    public List<I18nLabel> PropertyLabels;
    public float NormalHeight;
    public float AddHeight;
    public bool WithDetail;

    [NonSerialized] protected Athlete Info;

    public Athlete GetInfo()
    {
        return Info;
    }

    public virtual void Init(Athlete athlete)
    {
        Info = athlete;
        // With Name assigned, the raw name goes to it. Otherwise NamePro shows the name looked up
        // in the I18n table.
        if (Name) Name.text = athlete.Name;
        else NamePro.text = I18n.Info.Table.Get(athlete.Name);
        if (Look) Look.Init(athlete);
        AttackLabel.text = athlete.Attack.ToString();
        DefenceLabel.text = athlete.Defence.ToString();
        // The grid receives the prefab, RenderChampion as the per-item callback and the athlete's
        // experience entries.
        if (Champions) Champions.Init(ChampionPrefab, RenderChampion, athlete.GetExps());
        if (Condition) Condition.Init(athlete.Condition);
        // Every label is cleared first, so labels past the athlete's property count stay empty
        // instead of keeping text from an earlier athlete.
        for (var i = 0; i < PropertyLabels.Count; i++)
        {
            PropertyLabels[i].text = "";
        }

        // Only the first min(labels, properties) labels get text. With 3 labels and 1 property,
        // label 0 is filled and labels 1 and 2 stay blank.
        for (var i = 0; i < Mathf.Min(PropertyLabels.Count, athlete.Properties.Count); i++)
        {
            if(WithDetail)
            {
                PropertyLabels[i].text = "athlete.stat.property_detail";
                PropertyLabels[i].SetBuildParam(new Dictionary<string, string>
                {
                    {"name", "athlete.property." + athlete.Properties[i].Name + ".name"},
                    {"desc", "athlete.property." + athlete.Properties[i].Name + ".desc"}
                });
            }
            else
            {
                PropertyLabels[i].text = "athlete.property." + athlete.Properties[i].Name + ".name";
            }
        }

        // An athlete with no properties shows the "null" property keys in the first label.
        if(PropertyLabels.Count > 0 && athlete.Properties.Count == 0)
        {
            if(WithDetail)
            {
                PropertyLabels[0].text = "athlete.stat.property_detail";
                PropertyLabels[0].SetBuildParam(new Dictionary<string, string>
                {
                    {"name", "athlete.property.null.name"},
                    {"desc", "athlete.property.null.desc"}
                });
            }
            else
            {
                PropertyLabels[0].text = "athlete.property.null.name";
            }
        }
    }

    void RenderChampion(GameObject obj, ChampionExp data)
    {
        obj.GetComponent<ChampionExpSlot>().Init(data);
    }
}
