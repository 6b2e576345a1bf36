/*
 * Lets the player set a team's three strategy choices: timing, combo and distance. Each is chosen
 * by index, with 0 meaning none. Today's facility data decides whether combo and distance are
 * usable and how many non-none choices may apply at once. Every change updates the option
 * highlights, then RenderApply lists the applied choices in order and fills the free slots with a
 * placeholder. Y pops focus and X resets all three choices.
 */
using System;
using System.Collections.Generic;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.UI;

public class StrategyPanel : MonoBehaviour
{
    public MatchHandler Handler;
    public InputHandler Input;
    [NonSerialized]
    TeamInfo Team;
    public List<UIHover> Timings;
    public List<UIHover> Combos;
    public List<UIHover> Distances;
    public GameObject ComboContainer;
    public GameObject ComboLock;
    public GameObject DistanceContainer;
    public GameObject DistanceLock;
    public List<I18nLabel> ApplyLabels;
    public List<GameObject> ApplyLocks;
    public Text State;

    void Start()
    {
        Input.BindButton(ButtonType.Y, 0, Back);
        Input.BindButton(ButtonType.X, 0, ResetStrategy);
    }

    public void Init(TeamInfo team)
    {
        // Focus is pushed when the panel is set up; Back pops it.
        FocusStack.Push(GetComponent<CanvasGroup>(), true);
        Team = team;
        ComboContainer.SetActive(Store.Global.Get<TodayData>(0).Facility.CanUseComboStrategy);
        ComboLock.SetActive(!Store.Global.Get<TodayData>(0).Facility.CanUseComboStrategy);
        DistanceContainer.SetActive(Store.Global.Get<TodayData>(0).Facility.CanUseDistanceStrategy);
        DistanceLock.SetActive(!Store.Global.Get<TodayData>(0).Facility.CanUseDistanceStrategy);

        // Apply slots below MaxStrategy show labels and the rest show locks; MaxStrategy 2 with
        // three slots gives two labels and one lock.
        for (int i = 0; i < ApplyLabels.Count; i++)
        {
            ApplyLabels[i].gameObject.SetActive(i < Store.Global.Get<TodayData>(0).Facility.MaxStrategy);
            ApplyLocks[i].gameObject.SetActive(i >= Store.Global.Get<TodayData>(0).Facility.MaxStrategy);
        }
        // Reapplying the saved choices refreshes the highlights and the apply list. Each passes
        // the cap check, since a choice that is already set, or none, is never refused.
        SetTiming((int)Team.Strategy.Timing);
        SetCombo((int)Team.Strategy.Combo);
        SetDistance((int)Team.Strategy.Distance);
        GetComponent<UIElement>().TriggerFocus();
    }

    public void ResetStrategy()
    {
        // Each call passes 0, which skips the cap check, so a reset always goes through.
        SetTiming(0);
        SetCombo(0);
        SetDistance(0);
    }

    public void Back()
    {
        FocusStack.Pop(true);
    }

    /// <summary>
    /// Counts the choices not set to None, giving 0 to 3.
    /// </summary>
    int ApplyedCount
    {
        get
        {
            int result = 0;
            if (Team.Strategy.Timing != StrategyUltTiming.None) result++;
            if (Team.Strategy.Combo != StrategyUltCombo.None) result++;
            if (Team.Strategy.Distance != StrategyAllyDistance.None) result++;
            return result;
        }
    }

    void RenderApply()
    {
        var index = 0;
        var str = Team.Strategy;

        if (str.Timing != StrategyUltTiming.None)
        {
            ApplyLabels[index].text = StrategyKeys.Applyed(str.Timing);
            index++;
        }

        if (str.Combo != StrategyUltCombo.None)
        {
            ApplyLabels[index].text = StrategyKeys.Applyed(str.Combo);
            index++;
        }

        if (str.Distance != StrategyAllyDistance.None)
        {
            ApplyLabels[index].text = StrategyKeys.Applyed(str.Distance);
            index++;
        }

        var max = Store.Global.Get<TodayData>(0).Facility.MaxStrategy;
        // Free slots up to max get the null key; slots at or beyond max are locked and left
        // untouched.
        for (int i = index; i < max; i++)
        {
            ApplyLabels[i].text = "stadium.strategy.null";
        }

        // For example, timing and distance set with max 3 shows (2/3).
        State.text = $"({ApplyedCount}/{max})";
    }

    public void SetTiming(int timing)
    {
        var max = Store.Global.Get<TodayData>(0).Facility.MaxStrategy;
        // A new choice is refused only when this category is None and the cap is full. Changing or
        // clearing a set choice always passes. With max 1 and a combo set, picking a timing does
        // nothing until the combo is cleared.
        if (timing != 0 && Team.Strategy.Timing == StrategyUltTiming.None && ApplyedCount == max)
            return;

        Team.Strategy.Timing = (StrategyUltTiming)timing;
        for (int i = 0; i < Timings.Count; i++)
        {
            // Option i is highlighted when it equals the chosen index, so the list order must
            // follow the enum values.
            Timings[i].Focused = (timing == i);
        }
        RenderApply();
    }

    public void SetCombo(int combo)
    {
        var max = Store.Global.Get<TodayData>(0).Facility.MaxStrategy;
        // Same cap rule as timing: only a fresh combo is blocked when the cap is full.
        if (combo != 0 && Team.Strategy.Combo == StrategyUltCombo.None && ApplyedCount == max)
            return;

        Team.Strategy.Combo = (StrategyUltCombo)combo;
        for (int i = 0; i < Combos.Count; i++)
        {
            Combos[i].Focused = (combo == i);
        }
        RenderApply();
    }

    public void SetDistance(int distance)
    {
        var max = Store.Global.Get<TodayData>(0).Facility.MaxStrategy;
        // Same cap rule applies to distance choices.
        if (distance != 0 && Team.Strategy.Distance == StrategyAllyDistance.None && ApplyedCount == max)
            return;

        Team.Strategy.Distance = (StrategyAllyDistance)distance;
        for (int i = 0; i < Distances.Count; i++)
        {
            Distances[i].Focused = (distance == i);
        }
        RenderApply();
    }
}
