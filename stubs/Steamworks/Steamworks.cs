// Stand-in for Facepunch.Steamworks' SteamClient, SteamRemoteStorage and SteamUserStats (Steam SDK, not rebuilt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    // Works offline: Init always succeeds.
    public static class SteamClient
    {
        public static bool IsValid { get; private set; }
        /// <summary>
        /// Always succeeds and ignores both arguments, whereas Facepunch.Steamworks' Init throws
        /// when the Steam API fails to start.
        /// </summary>
        public static void Init(uint appid, bool asyncCallbacks = true) => IsValid = true;
        /// <summary>
        /// Does nothing, whereas the library's RunCallbacks dispatches pending Steam callbacks.
        /// </summary>
        public static void RunCallbacks() { }
        public static void Shutdown() => IsValid = false;
    }

    // The cloud is the folder steam_cloud/ under Application.persistentDataPath.
    public static class SteamRemoteStorage
    {
        static string Folder => Path.Combine(Application.persistentDataPath, "steam_cloud");
        static string PathOf(string filename) => Path.Combine(Folder, filename);
        public static IEnumerable<string> Files => Directory.Exists(Folder) ? Directory.GetFiles(Folder).Select(Path.GetFileName).ToList() : new List<string>();
        /// <summary>
        /// Returns true or throws an I/O exception, whereas the library reports a failed cloud
        /// write by returning false.
        /// </summary>
        public static bool FileWrite(string filename, byte[] data)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(PathOf(filename), data);
            return true;
        }
        public static byte[] FileRead(string filename) => File.Exists(PathOf(filename)) ? File.ReadAllBytes(PathOf(filename)) : null;
        public static bool FileDelete(string filename)
        {
            if (!File.Exists(PathOf(filename))) return false;
            File.Delete(PathOf(filename));
            return true;
        }
        public static DateTime FileTime(string filename) => File.GetLastWriteTime(PathOf(filename));
    }

    // Stats are kept in memory for the run.
    public static class SteamUserStats
    {
        static readonly Dictionary<string, int> s_Stats = new Dictionary<string, int>();
        public static int GetStatInt(string name) => s_Stats.TryGetValue(name, out var v) ? v : 0;
        /// <summary>
        /// Accepts any stat name, whereas Steam returns false for a stat the app does not define.
        /// </summary>
        public static bool SetStat(string name, int value) { s_Stats[name] = value; return true; }
        public static bool AddStat(string name, int amount = 1) => SetStat(name, GetStatInt(name) + amount);
        /// <summary>
        /// Sends nothing, whereas the library's StoreStats uploads changed stats to Steam.
        /// </summary>
        public static bool StoreStats() => true;
    }
}
