/*
 * Lets the player reorder their first-team roster between sets of a match. UpdateInfo fills up to
 * four starter slots per side and up to two bench slots for the player's team, using the set
 * number to decide which schedule team appears as blue. A first Select marks one slot. A second
 * Select swaps those two athletes in the stored team's athlete list, and Cancel rebuilds the
 * slots, so the new order decides who starts. Pressing B cancels a pending pick, only during the
 * Select phase.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MatchSelectPanel : MonoBehaviour
{
    #region Components

    public TeamLogoConfig LogoConfig;
    public MatchHandler Handler;
    public InputHandler Input;

    public RectTransform BlueSlots;
    public RectTransform RedSlots;

    public List<MatchSelectSlot> Players;
    public List<MatchSelectSlot> Enemies;

    public Text EnemyName;
    public Image EnemyLogo;

    public GameObject OnUse;
    public GameObject OnCand;

    public Sprite BlueLeft;
    public Sprite RedLeft;
    public Sprite BlueRight;
    public Sprite RedRight;

    public Image LeftHeader;
    public Image RightHeader;

    public GameObject StateNo;
    public GameObject StateYes;

    public CanvasGroup UseGroup;
    public CanvasGroup CandGroup;

    #endregion

    /// <summary>
    /// Makes the panel interactable and shows its not-confirmed state; the use and candidate
    /// markers follow any pick still pending.
    /// </summary>
    public void ResetValue()
    {
        GetComponent<CanvasGroup>().interactable = true;

        gameObject.SetActive(true);
        StateNo.SetActive(true);
        StateYes.SetActive(false);
        OnUse.SetActive(IsSelected);
        OnCand.SetActive(IsSelected);
    }

    private void Start()
    {
        // B cancels a pending pick, but only while the match is in its Select phase.
        Input.BindButton(ButtonType.B, h => Handler.Phase == MatchPhase.Select, Cancel);
    }

    [System.NonSerialized] private MatchSchedule Match;

    private bool IsSelected;
    private int Selected;
    private int SelectedSlotIndex;

    /// <summary>
    /// Match and Set must be stored before UpdateInfo runs, because BlueTeam and RedTeam read both.
    /// </summary>
    public void Init(MatchSchedule match, int set)
    {
        gameObject.SetActive(true);

        Match = match;
        Set = set;

        ResetValue();
        UpdateInfo();

        if (InputHandler.IsPad)
            GetComponent<Syvovan.UI.UIElement>().TriggerFocus();
    }

    private void UpdateInfo()
    {
        // Team 0 is the player's own team; only its FirstTeam athletes are listed, in the order
        // they appear in Athletes.
        var team = Store.Global.Get<TeamInfo>(0);
        var members = team.Athletes
            .Where(a => a.Belong == AthleteBelong.FirstTeam)
            .ToList();

        var type = BlueTeam.ID == 0 ? TeamType.Blue : TeamType.Red;
        var enemyType = type.Enemy();

        var enemyTeam = BlueTeam.ID == 0 ? RedTeam : BlueTeam;

        for (var i = 0; i < Match.PlayerCount; i++)
        {
            Players[i].gameObject.SetActive(true);
            Enemies[i].gameObject.SetActive(true);

            // Each starter's slot gets the other starters, so their properties can add to its
            // condition.
            var others = members.Take(Match.PlayerCount).Where(a => a.ID != members[i].ID).ToList();
            var enemyOthers = enemyTeam.Athletes.Take(Match.PlayerCount).Where(a => a.ID != enemyTeam.Athletes[i].ID).ToList();

            Players[i].Init(Handler, members[i], type, others);
            Enemies[i].Init(Handler, enemyTeam.Athletes[i], enemyType, enemyOthers);
        }
        // Starter slots past PlayerCount, up to four, are hidden; the bench starts at slot four.
        for (var i = Match.PlayerCount; i < 4; i++)
        {
            Players[i].gameObject.SetActive(false);
            Enemies[i].gameObject.SetActive(false);
        }

        EnemyName.text = enemyTeam.Name;
        EnemyLogo.sprite = LogoConfig.Symbol[enemyTeam.Symbol];

        // Bench members fill slots from four onward. With PlayerCount 3 and five members, members
        // 3 and 4 go to slots 4 and 5, and the loop below then hides nothing.
        for (var i = Match.PlayerCount; i < members.Count; i++)
        {
            Players[4 + i - Match.PlayerCount].gameObject.SetActive(true);
            Players[4 + i - Match.PlayerCount].Init(Handler, members[i], type, new List<Athlete>());
        }
        for (var i = 4 + members.Count - Match.PlayerCount; i < 6; i++)
        {
            Players[i].gameObject.SetActive(false);
        }

        StateNo.SetActive(!IsSelected);
        StateYes.SetActive(IsSelected);
        OnUse.SetActive(IsSelected);
        OnCand.SetActive(IsSelected);

        // Blue takes the left header whenever the player's team is shown as blue.
        if (BlueTeam.ID == 0)
        {
            LeftHeader.sprite = BlueLeft;
            RightHeader.sprite = RedRight;
        }
        else
        {
            LeftHeader.sprite = RedLeft;
            RightHeader.sprite = BlueRight;
        }
    }

    public void Select(int index)
    {
        if (IsSelected)
        {
            Change(index);
            return;
        }

        IsSelected = true;

        var team = Store.Global.Get<TeamInfo>(0);
        // Selected is an index into the full Athletes list, not the filtered members, so Change
        // can swap within that list directly.
        var ch = team.Athletes.FindIndex(a => a.ID == Players[index].ID);
        Selected = ch;
        SelectedSlotIndex = index;

        Players[index].Select();

        StateNo.SetActive(!IsSelected);
        StateYes.SetActive(IsSelected);
        OnUse.SetActive(IsSelected);
        OnCand.SetActive(IsSelected);
    }

    /// <summary>
    /// Swaps the picked athlete with the one in slot index. Picking the same slot twice swaps it
    /// with itself and only cancels.
    /// </summary>
    private void Change(int index)
    {
        var team = Store.Global.Get<TeamInfo>(0);
        var chIndex = team.Athletes.FindIndex(a => a.ID == Players[index].ID);
        var temp = team.Athletes[Selected];
        team.Athletes[Selected] = team.Athletes[chIndex];
        team.Athletes[chIndex] = temp;

        Cancel();
    }


    private int Set;

    /// <summary>
    /// Even sets show the schedule's red team as blue, so the sides alternate each set; the player
    /// is blue when BlueTeam has ID 0.
    /// </summary>
    public TeamInfo BlueTeam { get { return Set % 2 == 0 ? Match.RedTeam : Match.BlueTeam; } }
    public TeamInfo RedTeam { get { return Set % 2 == 0  ? Match.BlueTeam : Match.RedTeam; } }

    public void Cancel()
    {
        if (!IsSelected)
            return;

        // The slot is unfocused before UpdateInfo rebuilds every slot.
        Players[SelectedSlotIndex].Deselect();

        IsSelected = false;

        UpdateInfo();
    }
}
