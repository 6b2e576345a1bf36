/*
 * Fills a detailed athlete panel. After the base slot setup, it shows the condition text and
 * colour from the condition config. It also shows the season kill and assist counts and ranks from
 * the team's participating record, and each block runs only when its label is assigned.
 */
using System.Collections.Generic;
using Syvovan;
using Syvovan.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AthleteDetailInfo : AthleteInfoSlot
{
    public GameObject CloseButton;
    public ConditionConfig ConditionConfig;
    public I18nLabel ConditionDetail;
    public I18nLabel SeasonKill;
    public I18nLabel SeasonAssist;
    public GameObject DetailChampion;
    public override void Init(Athlete athlete)
    {
        base.Init(athlete);
        if (ConditionDetail)
        {
            ConditionDetail.text = ConditionConfig.GetConditionKey(athlete.Condition);
            ConditionDetail.color = ConditionConfig.GetConditionColor(athlete.Condition);
            // The shown value is the condition shifted by 50, so a condition of -10 is shown as
            // 40.
            ConditionDetail.SetBuildParam(new Dictionary<string, string> { { "value", (athlete.Condition + 50).ToString() } });
        }
        if (SeasonKill)
        {
            // Both stat blocks read athlete.Team.Participating, so the athlete needs a team with
            // that record here.
            SeasonKill.SetBuildParam(new Dictionary<string, string>
            {
                { "value", athlete.Team.Participating.GetPlayerResult(athlete).Kill.ToString() },
                { "rank", athlete.Team.Participating.GetKillRank(athlete).ToString() }
            });
        }
        if (SeasonAssist)
        {
            SeasonAssist.SetBuildParam(new Dictionary<string, string>
            {
                { "value", athlete.Team.Participating.GetPlayerResult(athlete).Assist.ToString() },
                { "rank", athlete.Team.Participating.GetAssistRank(athlete).ToString() }
            });
        }
    }
}
