/*
 * Fills the interview question labels with the reporter's name and affiliation keys and the
 * question key for the topic. It also sets build parameters that insert the affiliation and a team
 * name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InterviewAsk : MonoBehaviour
{
    public I18nLabel PreAsk;
    public I18nLabel ReporterName;
    public I18nLabel ReporterBelong;
    public I18nLabel Ask;

    public void Init(string key, int reporterIndex)
    {
        PreAsk.SetBuildParam(new Dictionary<string, string>{
            { "belong", $"news.interview.reporter[{reporterIndex}].belong" },
        });
        Ask.text = $"news.interview.{key}.ask";
        // The team stored at index 0 supplies the my_team parameter.
        Ask.SetBuildParam(new Dictionary<string, string>{
            { "my_team", Store.Global.Get<TeamInfo>(0).Name },
        });
        ReporterName.text = $"news.interview.reporter[{reporterIndex}].name";
        ReporterBelong.text = $"news.interview.reporter[{reporterIndex}].belong";
    }
}
