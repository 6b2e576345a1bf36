/*
 * Runs the coach's talk after a set. Init fills the panel and its answer buttons with localization
 * keys and gives each of four slots a hidden mood type. Select has the coach say the chosen line,
 * then changes the condition of one to three random first-team athletes by an amount drawn from
 * that type's range, and afterwards hands back to LockerRoom through AfterChat. Which slot gets
 * VeryPositive depends on whether the team with ID 0 is the blue team and whether the set was won.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Syvovan.UI;
using Ver2.Ingame.Stadium;

public class LockerRoomChat : MonoBehaviour
{
    private enum SelectType
    {
        VeryPositive,
        Positive,
        Neutral,
        Negative,
    }
    /// <summary>
    /// Indexed by button; every branch of Init fills all four slots.
    /// </summary>
    private SelectType[] ByType = new SelectType[4];

    public Config Config;
    public GameObject Panel;
    public I18nLabel Contents;
    public List<I18nLabel> Buttons;

    public LockerRoom Room;
    public LockerRoomView View;
    bool IsWin;

    /// <summary>
    /// Gives each slot other than except one of Positive, Neutral or Negative, each used once,
    /// which fits because exactly three slots remain.
    /// </summary>
    private void SetRandom(int except)
    {
        List<SelectType> types = new List<SelectType>() { SelectType.Positive, SelectType.Neutral, SelectType.Negative };
        for (int i = 0; i < 4; ++i)
        {
            if (i != except)
            {
                ByType[i] = types.RandomSelect(new UnityRandom());
                types.Remove(ByType[i]);
            }
        }
    }

    private int GetDelta(SelectType type)
    {
        if (type == SelectType.VeryPositive)
        {
            // Better types have ranges that reach higher: VeryPositive spans -2 to 20, Negative
            // spans -10 to 4.
            return new RangeInfo { Min = -2, Max = 20 }.RandomInt();
        }
        else if (type == SelectType.Positive)
        {
            return new RangeInfo { Min = -4, Max = 10 }.RandomInt();
        }
        else if (type == SelectType.Neutral)
        {
            return new RangeInfo { Min = -5, Max = 5 }.RandomInt();
        }
        else if (type == SelectType.Negative)
        {
            return new RangeInfo { Min = -10, Max = 4 }.RandomInt();
        }
        // Not reached with the four enum values.
        return 0;
    }

    public void Init(int set, GameStat stat, bool isWin)
    {
        IsWin = isWin;
        // userTeam is fixed to Blue, so isMyTeamFirst comes down to the blue team having ID 0.
        TeamType userTeam = TeamType.Blue;
        bool isMyTeamFirst = (stat.BlueTeam.ID == 0 && userTeam == TeamType.Blue) || (stat.RedTeam.ID == 0 && userTeam == TeamType.Red);

        Panel.SetActive(true);
        string result = isWin ? "win" : "lose";
        Contents.text = $"stadium.locker_room.desc";
        Contents.SetBuildParam(new Dictionary<string, string>
        {
            {"set", $"{set}"}
        });

        for (int i = 0; i < Buttons.Count; ++i)
        {
            int r = UnityEngine.Random.Range(0, 4);
            // Each button picks one of four text variants, for example
            // "stadium.locker_room.type2.win[3]".
            Buttons[i].text = $"stadium.locker_room.type{i}.{result}[{r}]";
        }

        if (isMyTeamFirst && isWin)
        {
            // Slots 0 and 2 both get VeryPositive, and 1 and 3 split Positive and Neutral at
            // random, so this case has no Negative.
            ByType[0] = ByType[2] = SelectType.VeryPositive;
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                ByType[1] = SelectType.Positive;
                ByType[3] = SelectType.Neutral;
            }
            else
            {
                ByType[1] = SelectType.Neutral;
                ByType[3] = SelectType.Positive;
            }
        }
        else if (isMyTeamFirst && isWin == false)
        {
            ByType[1] = SelectType.VeryPositive;
            SetRandom(1);
        }
        else if (isMyTeamFirst == false && isWin)
        {
            ByType[3] = SelectType.VeryPositive;
            SetRandom(3);
        }
        else
        {
            // A random slot gets VeryPositive and SetRandom deals the other three.
            int r = UnityEngine.Random.Range(0, 4);
            ByType[r] = SelectType.VeryPositive;
            SetRandom(r);
        }
        
        if (InputHandler.IsPad)
        {
            Panel.GetComponent<UIElement>().TriggerFocus();
        }
    }

    public void Select(int idx)
    {
        StartCoroutine(SelectRoutine(idx));
    }

    private System.Collections.IEnumerator SelectRoutine(int idx)
    {
        Panel.SetActive(false);

        TeamInfo team = Store.Global.Get<TeamInfo>((int)TeamID.User);
        var firsts = team.Athletes.Where(a => a.Belong == AthleteBelong.FirstTeam).ToList();
        SelectType type = ByType[idx];

        // The coach says the key string that Init put on the chosen button.
        yield return View.CoachSay(Buttons[idx].text);

        new UnityRandom().Shuffle(firsts);
        // The integer Range(1, 4) gives 1 to 3 athletes, or fewer if the first team is smaller.
        var selects = firsts.Take(UnityEngine.Random.Range(1, 4)).ToList();
        foreach (var a in selects)
        {
            int d = GetDelta(type);
            // A zero is turned into 1, so every chosen athlete shows a change.
            if (d == 0)
            {
                d = 1;
            }
            a.AddCondition(d);
            EventHandler.Publish(new LockerRoomDeltaConditionEvent { ID = a.ID, Delta = d });
            yield return View.AddCondition(a, d, idx, IsWin);
        }
        // Runs only after every condition animation has played.
        Room.AfterChat();
    }
}
