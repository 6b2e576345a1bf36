/*
 * Popup for choosing a special training for one athlete: attack, defence or one of the athlete's
 * champion exps, and for a champion either plain exp training or a change to a random or
 * category-chosen champion. Slots call Select, which stores SelectedIndex and SelectedSub and
 * updates focus, the info text and the cost. StartTraining charges gold and one activity, then
 * passes the same index and sub to SpecialProgress. Index 2 and above refers to
 * Info.GetExps()[index - 2], the same offset SpecialProgress uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Syvovan.UI;

public class SpecialTrainingSelect : Ver2.PopupWindow
{
    public SpecialTrainingConfig Config;

    public SpecialAthleteSelect AthleteSelect;
    public SpecialProgress Progress;
    public Text Gold;

    public GameObject Athlete;
    public SpecialTrainingSlot Attack;
    public SpecialTrainingSlot Defence;
    public I18nLabel InfoText;
    public GameObject ExpChanges;
    public List<SpecialTrainingSlot> Subs;
    public I18nLabel Cost;

    [NonSerialized]
    Athlete Info;

    public int SelectedIndex = 0;
    public int SelectedSub = 0;

    /// <summary>
    /// Rebuilt on every access, in selection-index order: Attack at 0, Defence at 1, then one slot
    /// for each champion exp slot of the brief.
    /// </summary>
    List<SpecialTrainingSlot> Slots
    {
        get
        {
            var list = new List<SpecialTrainingSlot>() { Attack, Defence };
            foreach (var slot in GetComponent<Ver2.AthleteBrief>().ExpSlots)
            {
                list.Add(slot.GetComponent<SpecialTrainingSlot>());
            }

            return list;
        }
    }

    void Update()
    {
        Gold.text = $"{Store.Global.Get<TodayData>().Gold}";
    }

    public void Open(Athlete athlete)
    {
        Info = athlete;
        Open();
    }

    /// <summary>
    /// Attack and defence have one price; champion training is priced by sub: 0 for exp, 1 for a
    /// random change, and 2 or more for a category change.
    /// </summary>
    public int SelectedCost
    {
        get
        {
            if (SelectedIndex == 0 || SelectedIndex == 1) return Config.StatCost;
            if (SelectedSub == 0) return Config.ExpCost;
            else if (SelectedSub == 1) return Config.ExpChangeRandomCost;
            else return Config.ExpChangeCategoryCost;
        }
    }

    /// <summary>
    /// Called from SpecialTrainingSlot.Select; the sub slots are set up with the current idx, so
    /// choosing a sub keeps the same champion selected.
    /// </summary>
    public void Select(int idx, int sub)
    {
        SelectedIndex = idx;
        SelectedSub = sub;

        for (int i = 0; i < Slots.Count; ++i)
        {
            Slots[i].SetFocus(idx == i);
        }

        ExpChanges.SetActive(false);
        Cost.SetBuildParam(new Dictionary<string, string>{ {"cost", $"{SelectedCost}"} });

        // 0 : Attack
        // 1 : Defence
        // Else : Exps
        if (idx == 0)
        {
            InfoText.text = "weekly.stat.info.attack";
        }
        else if (idx == 1)
        {
            InfoText.text = "weekly.stat.info.defence";
        }
        else
        {
            ExpChanges.SetActive(true);
            for (int i = 0; i < Subs.Count; ++i)
            {
                // Each sub slot's list position is its sub code.
                Subs[i].Init(this, idx, i);
                Subs[i].SetFocus(sub == i);
            }

            // 0 : Training
            // 1 : Random
            // 2 : Melee
            // 3 : Range
            // 4 : Magician
            // 5 : Priest
            // 6 : Assasin

            if (sub == 0)
            {
                InfoText.text = "weekly.stat.info.exp";
                InfoText.SetBuildParam(new Dictionary<string, string>
                {
                    { "champion", $"champion.{Info.GetExps()[idx - 2].Name.ToLower()}" },
                });
            }
            else if (sub == 1)
            {
                InfoText.text = "weekly.stat.info.exp_change.random";
            }
            else if (sub == 2)
            {
                InfoText.text = "weekly.stat.info.exp_change.melee";
            }
            else if (sub == 3)
            {
                InfoText.text = "weekly.stat.info.exp_change.ranger";
            }
            else if (sub == 4)
            {
                InfoText.text = "weekly.stat.info.exp_change.magician";
            }
            else if (sub == 5)
            {
                InfoText.text = "weekly.stat.info.exp_change.priest";
            }
            else if (sub == 6)
            {
                InfoText.text = "weekly.stat.info.exp_change.assassin";
            }
        }
    }

    /// <summary>
    /// Refuses with a warning when gold is short; otherwise takes the cost and one remaining
    /// activity and marks the athlete before opening the progress popup. Close is not called, so
    /// AthleteSelect is not reopened here.
    /// </summary>
    public void StartTraining()
    {
        if (Store.Global.Get<TodayData>().Gold < SelectedCost)
        {
            Modal.Init("weekly.stat.warn_cost");
            return;
        }

        Store.Global.Get<TodayData>().Gold -= SelectedCost;
        Store.Global.Get<TodayData>().RemainActivity--;
        Info.PlaySpecialTraining = true;

        FocusStack.Pop(true);
        Progress.Open(Info, SelectedIndex, SelectedSub);
    }

    protected override void OpenAfter()
    {
        Athlete.GetComponent<HairMover>().Init(Info);
        Athlete.GetComponent<Animator>().SetBool("Gaming", true);

        GetComponent<Ver2.AthleteBrief>().Init(Info);
        
        Attack.Init(this, 0);
        Defence.Init(this, 1);

        var today = Store.Global.Get<TodayData>();

        // Subs[i + 1] is the slot for sub i + 1, which SpecialProgress.GetChanged maps back to
        // category i. A slot is hidden when the patch has no champion of that category that the
        // athlete lacks, so GetChanged never draws from an empty list. The random slot Subs[1] is
        // not checked here.
        for (int i = 1; i < 6; ++i)
        {
            var slot = Subs[i + 1];
            var num = Store.Global.Config.Game.GetChampionsByPatch(today.Patch).Where(c => (int)c.Category == i).Where(c => Info.GetRawExps().All(has => has.Name != c.Name)).Count();
            slot.gameObject.SetActive(num > 0);
        }

        // Champion slots are numbered from 2, matching the Slots order and the GetExps offset.
        var idx = 2;
        foreach (var exp in GetComponent<Ver2.AthleteBrief>().ExpSlots)
        {
            exp.GetComponent<SpecialTrainingSlot>().Init(this, idx);
            ++idx;
        }

        // Starts with attack selected.
        Select(0, 0);
        Update();
    }

    /// <summary>
    /// Returning from this popup goes back to athlete selection.
    /// </summary>
    public override void Close()
    {
        base.Close();

        AthleteSelect.Open();
    }
}
