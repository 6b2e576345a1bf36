/*
 * Grants items when cumulative counters kept in EventData reach set thresholds. The counters track
 * match wins by 2:0 and 2:1 in sets, game wins by one kill or in overtime, wins per champion
 * category and per champion, and first places by league level. Each handler first increments its
 * counters and then tests every threshold it owns. AddItem passes a type and id to TodayData. The
 * tests run on each event a handler receives, so an == test stays true on later events that leave
 * that counter unchanged.
 */
using Steamworks;

public static class ItemChecker
{
    private static EventData Saved { get => Store.Global.Get<EventData>(0); }
    private static TodayData Data { get => Store.Global.Get<TodayData>(0); }

    private static void AddItem(int type, int id)
    {
        Data.AddItem(type, id);
    }

    [SubscribeEvent]
    public static void HandleWin(MatchWinEvent e)
    {
        // Only 2:0 and 2:1 results are counted, but events with any other score still reach the
        // checks below.
        if (e.MySet == 2 && e.EnemySet == 0)
            Saved.Add("ItemChecker/Match/Win2:0", 1);
        if (e.MySet == 2 && e.EnemySet == 1)
            Saved.Add("ItemChecker/Match/Win2:1", 1);

        if (Saved.GetInt("ItemChecker/Match/Win2:0") == 25)
            AddItem(0, 19);
        // Uses >=, so once 50 is reached this runs on every later match win event.
        if (Saved.GetInt("ItemChecker/Match/Win2:0") >= 50)
            AddItem(3, 21);
        if (Saved.GetInt("ItemChecker/Match/Win2:1") == 10)
            AddItem(2, 11);
    }

    [SubscribeEvent]
    public static void HandleWin(GameWinEvent e)
    {
        // Counts wins by exactly one kill.
        if (e.MyKill - e.EnemyKill == 1)
            Saved.Add("ItemChecker/Game/Win1", 1);
        if (e.IsOvertime)
            Saved.Add("ItemChecker/Game/IsOvertime", 1);

        if (Saved.GetInt("ItemChecker/Game/Win1") == 30)
            AddItem(2, 22);
        if (Saved.GetInt("ItemChecker/Game/IsOvertime") == 40)
            AddItem(3, 16);
    }

    [SubscribeEvent]
    public static void HandleCategoryWin(CategoryUseEvent e)
    {
        // Losses return before any counting or checks.
        if (!e.IsWin)
            return;

        // The enum value is turned into text in the key, for example "ItemChecker/Category/Melee".
        // The reads below build the same text from the enum members.
        Saved.Add($"ItemChecker/Category/{e.Category}", 1);

        if (Saved.GetInt($"ItemChecker/Category/{ChampionCategory.Melee}") == 20)
            AddItem(0, 1);
        if (Saved.GetInt($"ItemChecker/Category/{ChampionCategory.Magic}") == 50)
            AddItem(0, 21);
        if (Saved.GetInt($"ItemChecker/Category/{ChampionCategory.Ranger}") == 100)
            AddItem(0, 3);
    }

    [SubscribeEvent]
    public static void HandleChampWin(ChampUseEvent e)
    {
        if (!e.IsWin)
            return;

        // Counts by e.Name. The checks below use fixed names, so a champion's Name must match
        // exactly for its threshold to trigger.
        Saved.Add("ItemChecker/Champ/" + e.Name, 1);
        if (Saved.GetInt("ItemChecker/Champ/Pyromancer") == 30)
            AddItem(2, 2);
        if (Saved.GetInt("ItemChecker/Champ/LightningMage") == 30)
            AddItem(2, 3);
        if (Saved.GetInt("ItemChecker/Champ/IceMage") == 30)
            AddItem(2, 9);
        if (Saved.GetInt("ItemChecker/Champ/Ninja") == 7)
            AddItem(3, 12);
        if (Saved.GetInt("ItemChecker/Champ/Priest") == 7)
            AddItem(3, 19);
        if (Saved.GetInt("ItemChecker/Champ/Sniper") == 30)
            AddItem(3, 6);
        if (Saved.GetInt("ItemChecker/Champ/Fighter") == 30)
            AddItem(3, 11);
        if (Saved.GetInt("ItemChecker/Champ/Knight") == 30)
            AddItem(3, 13);
        if (Saved.GetInt("ItemChecker/Champ/Monk") == 30)
            AddItem(3, 20);
        if (Saved.GetInt("ItemChecker/Champ/Pythoness") == 30)
            AddItem(3, 26);
        if (Saved.GetInt("ItemChecker/Champ/Vampire") == 70)
            AddItem(3, 25);
    }

    [SubscribeEvent]
    public static void HandleLeagueResult(LeagueResultEvent e)
    {
        if (e.Rank == 1)
        {
            // The total counts first places only at levels below 5, while the per-level key counts
            // first places at every level.
            if (e.Level < 5)
                Saved.Add($"ItemChecker/League/total", 1);
            Saved.Add($"ItemChecker/League/{e.Level}", 1);
        }

        if (Saved.GetInt("ItemChecker/League/total") == 4)
            AddItem(0, 22);
        // Triggers on the third recorded first place at level 4.
        if (Saved.GetInt("ItemChecker/League/4") == 3)
            AddItem(2, 7);
    }
}
