/*
 * Tallies end-of-game statistics in the saved EventData: wins and losses, current and longest win
 * and lose streaks, the best kill count, and per-champion win, loss, kill, death and assist
 * totals. Both handlers are static event subscribers, and Saved looks up the EventData at index 0
 * of the global store on every access.
 */
using UnityEngine;

public class EndingStatistics : MonoBehaviour
{
    private static EventData Saved { get => Store.Global.Get<EventData>(0); }

    [SubscribeEvent]
    public static void CheckGameResult(GameResultEvent e)
    {
        // A tie in kills counts as a loss.
        bool win = e.MyKill > e.EnemyKill;
        if (win)
            Saved.Add($"Ending/Win", 1);
        else
            Saved.Add($"Ending/Lose", 1);

        // The running streak of one side grows, the other's ends; the longest of each is kept.
        Saved.Add(win ? "Ending/WinStreak" : "Ending/LoseStreak", 1);
        Saved.Update(win ? "Ending/LoseStreak" : "Ending/WinStreak", 0);
        // After three wins and then a loss, WinStreak drops to 0 but MaxWinStreak keeps 3.
        foreach (string side in new[] { "Win", "Lose" })
            Saved.Update($"Ending/Max{side}Streak", Mathf.Max(Saved.GetInt($"Ending/Max{side}Streak"), Saved.GetInt($"Ending/{side}Streak")));
        // Keeps the highest single-game MyKill seen.
        Saved.Update("Ending/MaxKill", Mathf.Max(Saved.GetInt("Ending/MaxKill"), e.MyKill));
    }

    [SubscribeEvent]
    public static void CheckChampUse(ChampUseEvent e)
    {
        if (e.IsWin)
            Saved.Add($"Ending/Champ/{e.Name}/Win", 1);
        else
            Saved.Add($"Ending/Champ/{e.Name}/Lose", 1);
        Saved.Add($"Ending/Champ/{e.Name}/Kill", e.Kill);
        Saved.Add($"Ending/Champ/{e.Name}/Death", e.Death);
        Saved.Add($"Ending/Champ/{e.Name}/Assist", e.Assist);
    }
}
