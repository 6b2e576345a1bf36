// Stand-in for GOG Galaxy's GogGalaxyManager and its Storage/StatsAndAchievements helpers (GOG SDK, not rebuilt); it is never logged on.
using UnityEngine;

public class GogGalaxyManager : MonoBehaviour
{
    public GogHelpers.Storage Storage = new GogHelpers.Storage();
    public GogHelpers.StatsAndAchievements StatsAndAchievements = new GogHelpers.StatsAndAchievements();
    public bool IsLoggedOn(bool silent = false) => false;
}

namespace GogHelpers
{
    public class Storage
    {
        public void CopyFileToLocalStorage(string fileName) { }
    }

    public class StatsAndAchievements
    {
        public void SetAchievement(string apiKey) { }
    }
}
