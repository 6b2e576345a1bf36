/*
 * Fills one roster slot with an athlete's summary, side colour and property icons, then adjusts
 * the shown stats for match context. Property icons from an earlier Init are destroyed first, so a
 * slot can be initialised again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Ver2;

public class MatchSelectSlot : MonoBehaviour
{
    #region  Contents

    public GameObject BlueBG;
    public GameObject RedBG;

    public GameObject PropSlot;
    public RectTransform PropHover;

    public readonly List<GameObject> PropertySlots = new List<GameObject>();

    #endregion

    /// <summary>
    /// Athlete ID, which the select panel uses to find this athlete in the team list.
    /// </summary>
    public int ID;

    public void Init(MatchHandler handler, Athlete info, TeamType team, List<Athlete> others)
    {
        ID = info.ID;

        foreach (var o in PropertySlots)
        {
            Destroy(o);
        }
        PropertySlots.Clear();

        GetComponent<AthleteBrief>().Init(info);

        BlueBG.SetActive(team == TeamType.Blue);
        RedBG.SetActive(team == TeamType.Red);

        foreach (var o in GetComponent<AthleteBrief>().ExpSlots)
        {
            o.GetComponent<ExpColorSetter>().Init(team, info, null);
        }

        var data = new PropertyCheckData
        {
            IsInGame = false,

            IsChange = handler.IsChange(info),
            IsLastSet = handler.IsLastSet,

            Team = team,

            Condition = 0
        };
        // Condition sums the condition effects of every property of every other given athlete; an
        // empty list leaves it at 0.
        foreach (var o in others)
        {
            data.Condition += o.Properties.Sum(p => p.GetConditionEffect(data));
        }
        foreach (var p in info.Properties)
        {
            var newProp = Instantiate(PropSlot);
            newProp.GetComponent<MemberPropertySlot>().Init(p);
            newProp.transform.SetParent(PropHover, false);
            PropertySlots.Add(newProp);
        }

        // Runs after Condition is summed, so the stat adjustment sees the teammates' effects.
        GetComponent<AthleteBrief>().AdjustStat(data);
    }

    public void Select()
    {
        GetComponent<UIHover>().Focused = true;
    }

    public void Deselect()
    {
        GetComponent<UIHover>().Focused = false;
    }
}
