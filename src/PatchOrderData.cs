/*
 * Keeps, for each champion index in the game config, the patch number at which that champion
 * becomes available, and answers which champions a patch releases. InitPatchOrder fills or extends
 * that list according to the plus mode's champion setting. It must run before GetNowPatched or
 * GetChampionsByPatch can return anything, and those two only read the list.
 */
using ActionT = System.Action<Newtonsoft.Json.JsonSerializer>;
using System.Collections.Generic;
using System;
using System.Linq;
using FuncT = System.Func<Newtonsoft.Json.JsonSerializer>;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class PatchOrderData : Savable
{
    /// <summary>
    /// Entry i belongs to config champion i. RandomEvenly treats a 0 here as a champion still
    /// waiting for a patch.
    /// </summary>
    readonly List<int> PatchNumber = new List<int>();

    /// <summary>
    /// Only appends entries for champions past PatchNumber.Count, apart from RandomEvenly, which
    /// also refills entries still at 0. This lets a save grow when the config adds champions. A
    /// null plus behaves as Classic.
    /// </summary>
    public void InitPatchOrder(TodayData data, GamePlusData plus, GameConfig config)
    {
        switch (plus?.Champion ?? ChampionPatchType.Classic)
        {
            case ChampionPatchType.Classic:
                {
                    // Patches below 4 are raised to 4. For example, at patch 2 three qualifying
                    // champions receive 5, 6 and 7 in random order.
                    var now = Mathf.Max(data.Patch, 4);
                    var chs = config.GetChampions();
                    var next = 0;
                    var nums = new List<int>();
                    for (var i = PatchNumber.Count; i < chs.Count; i++)
                    {
                        // && binds tighter than ||, so a champion qualifies if NewPatched is set,
                        // or if Shuffled is set and its config Level is above now.
                        if (chs[i].Attribute.NewPatched || chs[i].Attribute.Shuffled && chs[i].Attribute.Level > now)
                        {
                            next++;
                            nums.Add(now + next);
                        }
                    }
                    new UnityRandom().Shuffle(nums);
                    for (var i = PatchNumber.Count; i < chs.Count; i++)
                    {
                        // This repeats the counting loop's exact test, so nums holds one value per
                        // qualifying champion and ends empty. Champions that don't qualify keep
                        // their config Level.
                        if (chs[i].Attribute.NewPatched || chs[i].Attribute.Shuffled && chs[i].Attribute.Level > now)
                        {
                            PatchNumber.Add(nums[nums.Count - 1]);
                            nums.RemoveAt(nums.Count - 1);
                        }
                        else
                            PatchNumber.Add(chs[i].Attribute.Level);
                    }
                    break;
                }
            case ChampionPatchType.Total:
                {
                    var chs = config.GetChampions();
                    // Every added champion is available from patch 1.
                    for (var i = PatchNumber.Count; i < chs.Count; i++)
                        PatchNumber.Add(1);
                    break;
                }
            case ChampionPatchType.Random:
                {
                    var chs = config.GetChampions();
                    // A fresh save gets a fixed spread: nine champions at patch 1, two each at
                    // patches 2, 3 and 4, then one per patch from 5 upward.
                    if (PatchNumber.Count == 0)
                    {
                        var nums = new List<int>();
                        for (var i = 0; i < 9; i++)
                            nums.Add(1);
                        for (var i = 0; i < 2; i++)
                        {
                            nums.Add(2);
                            nums.Add(3);
                            nums.Add(4);
                        }
                        var next = 5;
                        // Example: 20 champions give the 15 seeded values plus 5 through 9. With
                        // fewer than 15 champions, only the last chs.Count values after shuffling
                        // are used.
                        while (nums.Count < chs.Count)
                        {
                            nums.Add(next);
                            next++;
                        }
                        new UnityRandom().Shuffle(nums);
                        for (var i = 0; i < chs.Count; i++)
                        {
                            PatchNumber.Add(nums[nums.Count - 1]);
                            nums.RemoveAt(nums.Count - 1);
                        }
                    }
                    else
                    {
                        // Champions added to an existing save are released one per patch from
                        // data.Patch + 1, in random order.
                        var now = data.Patch;
                        var next = 0;
                        var nums = new List<int>();
                        for (var i = PatchNumber.Count; i < chs.Count; i++)
                        {
                            next++;
                            nums.Add(now + next);
                        }
                        new UnityRandom().Shuffle(nums);
                        for (var i = PatchNumber.Count; i < chs.Count; i++)
                        {
                            PatchNumber.Add(nums[nums.Count - 1]);
                            nums.RemoveAt(nums.Count - 1);
                        }
                    }
                    break;
                }
            case ChampionPatchType.RandomEvenly:
                {
                    var chs = config.GetChampions();
                    // Buckets are indexed by Category. Only slots 1 to 5 are created and slot 0
                    // stays null.
                    var newC = new List<ChampionInfo>[6];
                    for (var i = 1; i < 6; i++)
                        newC[i] = new List<ChampionInfo>();
                    var all = 0;
                    foreach (var ch in chs)
                    {
                        var i = config.GetChampionIndex(ch.Name);
                        // A champion needs a patch if it lies beyond the stored list or still
                        // holds the 0 placeholder. The index comes from the config by name.
                        if (i >= PatchNumber.Count || PatchNumber[i] == 0)
                        {
                            newC[(int)ch.Category].Add(ch);
                            all ++;
                        }
                    }
                    for (var i = 1; i < 6; i++)
                        new UnityRandom().Shuffle(newC[i]);
                    // This is read before the padding below, because the padding makes Count
                    // non-zero and would hide a fresh save.
                    var first = PatchNumber.Count == 0;
                    // Zero padding lets the assignments below write straight to each champion's
                    // index.
                    while (PatchNumber.Count < chs.Count)
                        PatchNumber.Add(0);
                    var allNew = new List<ChampionInfo>();
                    // Each round takes one champion from every non-empty category, in a newly
                    // shuffled category order. This interleaves categories, so the early patches
                    // mix them.
                    while (allNew.Count < all)
                    {
                        var orders = new List<int>() { 1, 2, 3, 4, 5 };
                        new UnityRandom().Shuffle(orders);
                        foreach (var o in orders)
                        {
                            if (newC[o].Count == 0)
                                continue;
                            allNew.Add(newC[o][newC[o].Count - 1]);
                            newC[o].RemoveAt(newC[o].Count - 1);
                        }
                    }
                    var nums = new List<int>();
                    if (first)
                    {
                        for (var i = 0; i < 9; i++)
                            nums.Add(1);
                        nums.Add(2);
                        nums.Add(2);
                        nums.Add(3);
                        nums.Add(3);
                        nums.Add(4);
                        nums.Add(4);
                        var next = 5;
                        while (nums.Count < all)
                        {
                            nums.Add(next);
                            next++;
                        }
                        for (var i = 0; i < allNew.Count; i++)
                            PatchNumber[config.GetChampionIndex(allNew[i].Name)] = nums[i];
                    }
                    else
                    {
                        // Later additions are released one per patch from data.Patch + 1, in the
                        // interleaved order.
                        var now = data.Patch;
                        var next = now + 1;
                        while (nums.Count < all)
                        {
                            nums.Add(next);
                            next++;
                        }
                        for (var i = 0; i < allNew.Count; i++)
                            PatchNumber[config.GetChampionIndex(allNew[i].Name)] = nums[i];
                    }
                    break;
                }
            default:
                throw new InvalidProgramException("invalid champion patch type");
        }
    }

    /// <summary>
    /// Returns the indices of champions whose patch equals the given one exactly, in index order.
    /// </summary>
    public List<int> GetNowPatched(int patch)
    {
        var ids = new List<int>();
        for (var i = 0; i < PatchNumber.Count; i++)
            if (PatchNumber[i] == patch)
                ids.Add(i);
        return ids;
    }

    /// <summary>
    /// Uses the global config's champion list, so indices must match it. OrderBy is stable: entries
    /// [3,1,3] at patch 3 give indices 1, 0, 2.
    /// </summary>
    public List<ChampionInfo> GetChampionsByPatch(int patch)
    {
        var champs = Store.Global.Config.Game.GetChampions();
        var ids = new List<int>();
        for (var i = 0; i < PatchNumber.Count; i++)
            if (PatchNumber[i] <= patch)
                ids.Add(i);
        return ids.OrderBy((i) => PatchNumber[i]).Select((i) => champs[i]).ToList();
    }
}
