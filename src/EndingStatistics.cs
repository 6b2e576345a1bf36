using UnityEngine;

public class EndingStatistics : MonoBehaviour
{
    private static EventData Saved { get => Store.Global.Get<EventData>(0); }

    [SubscribeEvent]
    public static void CheckGameResult(GameResultEvent e)
    {
        if (e.MyKill > e.EnemyKill)
            Saved.Add($"Ending/Win", 1);
        else
            Saved.Add($"Ending/Lose", 1);
    }

    [SubscribeEvent]
    public static void CheckChampUse(ChampUseEvent e)
    {
        if (e.IsWin)
            Saved.Add($"Ending/Champ/{e.Name}/Win", 1);
        else
            Saved.Add($"Ending/Champ/{e.Name}/Lose", 1);
    }
}
