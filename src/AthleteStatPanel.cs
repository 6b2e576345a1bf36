/*
 * Shows an athlete's champion ranking as a list that the right stick can scroll. Init pushes the
 * panel onto FocusStack, rebuilds the list and selects the close button, and Close pops the panel
 * again, so each Init needs a matching Close. The axis callback only stores the stick direction,
 * and Update applies it on every frame.
 */
using System.Collections.Generic;
using Syvovan.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class AthleteStatPanel : AthleteInfoSlot
{
    public InputHandler Input;

    public GameConfig GameConfig;
    public ListView ChampionRank;
    public GameObject ChampionRankPrefab;

    public GameObject CloseButton;

    /// <summary>
    /// Holds the last right-stick vector between frames, so the list keeps scrolling for as long as
    /// the stick stays held.
    /// </summary>
    private Vector2 NavDir;

    public void Start()
    {
        Input.BindAxis(AxisType.RNav, 0, OnRNav);
    }

    private void OnRNav(InputValue value)
    {
        Vector2 dir = value.Get<Vector2>();
        NavDir = dir;
    }

    /// <summary>
    /// Moves one entry per frame while the stick is pushed past half its range vertically. Between
    /// -0.5 and 0.5 nothing moves.
    /// </summary>
    void Update()
    {
        if (NavDir.y < -0.5f)
        {
            ChampionRank.MoveDown();
        }
        if (NavDir.y > 0.5f)
        {
            ChampionRank.MoveUp();
        }
    }

    public override void Init(Athlete athlete)
    {
        base.Init(athlete);
        // Cleared so that a direction left over from an earlier opening does not scroll the new
        // list.
        NavDir = Vector2.zero;

        FocusStack.Push(GetComponent<CanvasGroup>());

        List<ChampionRankStat> stats = GameStat.GetChampionRanks(GameConfig, athlete);
        ChampionRank.Clear();

        // Ranks start at 1 and follow the order in which GetChampionRanks returns the stats.
        int i = 1;
        foreach (ChampionRankStat stat in stats)
        {
            GameObject champ1 = ChampionRank.AddObject(ChampionRankPrefab);
            champ1.GetComponent<ChampStatSlot>().Init(i, stat);
            i++;
        }


        EventSystem.current.SetSelectedGameObject(CloseButton);
    }

    public void Close()
    {
        FocusStack.Pop(false);
        gameObject.SetActive(false);
    }
}
