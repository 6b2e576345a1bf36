/*
 * Keeps all saved game objects in StoreData, where each type name maps to a list and an object's
 * index is its ID, along with a ban-pick network model. The shared instance is reached through
 * Global. Loading reads a preview, the data and the network in that order from one BinaryFormatter
 * stream. If that fails it falls back to the "_backup" file, and then Init builds champions and
 * calls Init(Config) on every item. Saving writes the same three objects to the backup file,
 * copies it over the main file and uploads the bytes to Steam remote storage. Delete marks an ID
 * as -1 so that AddFirst can reuse the slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class Store
{
    private readonly string path;
    private StoreData Data;
    private Banpick.INewNetwork Network;

    public const string Ext = "tfm";
    public static Store Global { get; set; }
    public Config Config { get; }

    public Store()
    {
        path = null;
        Data = new StoreData();
        Network = new Banpick.MultiNetwork();
    }

    /// <summary>
    /// Replaces the dictionary and the network but keeps Config and path.
    /// </summary>
    public void Reset()
    {
        Data.Data = new Dictionary<string, List<Savable>>();
        Network = new Banpick.MultiNetwork();
    }

    public void SoftResetNetwork() { }

    /// <summary>
    /// All three type names must already be present, because the dictionary indexer throws for a
    /// missing key. The ?. only guards against a null list.
    /// </summary>
    public void TestReset()
    {
        Data.Data[typeof(Competition).Name]?.Clear();
        Data.Data[typeof(LeagueInfo).Name]?.Clear();
        Data.Data[typeof(MatchSchedule).Name]?.Clear();
    }

    public Store(Config config, string filePath, bool loadFrom = true)
    {
        Config = config;
        // Files are read under persistentDataPath, while path keeps the relative name for later
        // saves.
        string loadPath = Path.Combine(Application.persistentDataPath, filePath);
        path = filePath;
        Data = new StoreData();
        // With loadFrom false, the store stays empty, Init is skipped and no network is created.
        if (!loadFrom)
            return;

        // No save file yet: start from empty data and still run Init.
        if (!File.Exists(loadPath))
        {
            Data = new StoreData();
            Network = new Banpick.MultiNetwork();
            Init();
        }
        else
        {
            try
            {
                LoadData(loadPath);
            }
            catch
            {
                // After any load failure, the backup overwrites the main file and is loaded. An
                // error from this second attempt is not caught here.
                var file = Path.Combine(Application.persistentDataPath, filePath + "_backup");
                File.Copy(file, loadPath, true);
                LoadData(loadPath);
            }
        }
    }

    private void LoadData(string loadPath)
    {
        using (FileStream fileStream = File.OpenRead(loadPath))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The preview is read only to move past it, because the read order must match the
            // write order in SaveFile.
            SavePreview preview = (SavePreview)formatter.Deserialize(fileStream);
            Data = (StoreData)formatter.Deserialize(fileStream);
            // Play time is counted from this load onward.
            Data.LoadTime = DateTime.Now;
            try
            {
                // If the network cannot be read, a fresh one is used and the data still loads.
                Network = (Banpick.MultiNetwork)formatter.Deserialize(fileStream);
            }
            catch
            {
                Network = new Banpick.MultiNetwork();
            }
            Init();
        }
    }

    public static void SyncFile(string name)
    {
        try
        {
            var path = Path.Combine(Application.persistentDataPath, name);
            // The local copy is kept if it was written no earlier than the Steam cloud copy.
            // Otherwise the cloud bytes overwrite it. Errors are logged, not thrown.
            if (File.Exists(path) && File.GetLastWriteTime(path) >= Steamworks.SteamRemoteStorage.FileTime(name))
                return;
            File.WriteAllBytes(path, SteamworksHandler.ReadFile(name));
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Removes a save with its backup copy and its Steam cloud copy, which the next start would
    /// otherwise sync back.
    /// </summary>
    public static void DeleteFile(string name)
    {
        File.Delete(Path.Combine(Application.persistentDataPath, name));
        File.Delete(Path.Combine(Application.persistentDataPath, name + "_backup"));
        SteamworksHandler.DeleteFile(name);
    }

    /// <summary>
    /// Reads only the first object in the stream, so a save can be summarised without loading the
    /// full data.
    /// </summary>
    public static SavePreview ReadPreview(string path)
    {
        using (FileStream fileStream = File.OpenRead(Path.Combine(Application.persistentDataPath, path)))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            SavePreview preview = (SavePreview)formatter.Deserialize(fileStream);
            return preview;
        }
    }

    private void Init()
    {
        Config.Game.BuildChampions();
        // A save that lacks AIGrowthData gets a new one before items are initialised.
        if (Count<AIGrowthData>() == 0)
            Add(new AIGrowthData());
        Get<PatchOrderData>(0)?.InitPatchOrder(Get<TodayData>(0), Get<GamePlusData>(0), Config.Game);
        foreach (var pair in Data.Data)
        {
            // Null entries in a list are skipped.
            foreach (var item in pair.Value)
                item?.Init(Config);
        }

        CheckUpgrade();
    }

    private void CheckUpgrade()
    {
    }

    /// <summary>
    /// Only replaces an existing slot. An unknown type or an id outside the list is ignored without
    /// error.
    /// </summary>
    public void Set<T>(int id, T newData) where T : Savable
    {
        if (!Data.Data.ContainsKey(typeof(T).Name))
            return;
        var list = Data.Data[typeof(T).Name];
        if (id < 0 || id >= list.Count)
            return;
        newData.ID = id;
        newData.Init(Config);
        list[id] = newData;
    }

    public void SaveFile()
    {
        if (path == "")
            throw new InvalidOperationException();
        SaveFile(path);
    }

    /// <summary>
    /// Needs TodayData and a TeamInfo at index 0 with a Participating league. SetDiff is sets won
    /// minus sets lost, so 7 won and 4 lost gives 3.
    /// </summary>
    private SavePreview GetPreview()
    {
        var today = Get<TodayData>(0);
        var user = Get<TeamInfo>(0);
        var result = user.Participating.GetMatchResult(user);
        return new SavePreview()
        {
            Symbol = user.Symbol,
            Name = user.Name,
            Year = today.Time.Season,
            LeagueLevel = user.Participating.Info.Level,
            Rank = user.Participating.GetRank(user),
            Win = result.Win,
            Lose = result.Lose,
            SetDiff = result.WinSet - result.LoseSet,
            Gold = today.Gold,
            LoadTime = Data.LoadTime,
            PlayTimeSecond = Data.PlayTimeSecond,
        };
    }

    public void SaveFile(string name)
    {
        // Adds the seconds since the last load or save and then resets LoadTime, so no interval is
        // counted twice. A load at 10:00 and a save at 10:05 add 300.
        Data.PlayTimeSecond += (long)(DateTime.Now - Data.LoadTime).TotalSeconds;
        Data.LoadTime = DateTime.Now;
        // The backup is written first, and the main file is replaced by a copy only after that
        // write completes. A failure while writing therefore leaves the previous main file in
        // place.
        var path = Path.Combine(Application.persistentDataPath, name + "_backup");
        MemoryStream stream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, GetPreview());
        formatter.Serialize(stream, Data);
        formatter.Serialize(stream, Network);
        var bytes = stream.ToArray();
        stream.Close();

        FileStream fileStream = File.Create(path);
        BinaryWriter binaryWriter = new BinaryWriter(fileStream);
        binaryWriter.Write(bytes);
        fileStream.Close();
        File.Copy(path, Path.Combine(Application.persistentDataPath, name), true);
        // The Steam upload sends the exact bytes just written to disk.
        SteamworksHandler.WriteFile(name, File.ReadAllBytes(path));
    }

    public string AppVersion => Data.AppVersion;

    public void SetNetwork(Banpick.INewNetwork network)
    {
        Network = network;
    }

    public T Get<T>() where T : Savable
    {
        return Get<T>(0);
    }

    /// <summary>
    /// Returns null for an unknown type, an out-of-range ID or an entry that is not a T. Entries
    /// marked deleted are still returned, because their ID is not checked.
    /// </summary>
    public T Get<T>(int ID) where T : Savable
    {
        if (!Data.Data.ContainsKey(typeof(T).Name))
            return null;
        var list = Data.Data[typeof(T).Name];
        if (ID < 0 || ID >= list.Count)
            return null;
        return list[ID] as T;
    }

    public int Count<T>() where T : Savable
    {
        if (!Data.Data.ContainsKey(typeof(T).Name))
            return 0;
        return Data.Data[typeof(T).Name].Count;
    }

    /// <summary>
    /// The predicate sees every entry in the list, deleted ones included.
    /// </summary>
    public int Count<T>(Func<T, bool> predicate) where T : Savable, new()
    {
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            return 0;
        var list = Data.Data[name];
        int ret = 0;
        for (int value = 0; value < list.Count; value++)
        {
            var v = Get<T>(value);
            if (predicate(v))
                ret++;
        }
        return ret;
    }

    public List<T> GetAll<T>() where T : Savable
    {
        if (!Data.Data.ContainsKey(typeof(T).Name))
            return new List<T>();
        // Includes entries marked deleted, and any entry that is not a T becomes null in the
        // result.
        return Data.Data[typeof(T).Name].AsEnumerable().Select<Savable, T>(v => v as T).ToList();
    }

    public void AddRecursive<T>(T value) where T : Savable
    {
        RefSerializer serializer = new RefSerializer(Data.Data);
        serializer.Build(value);
    }

    /// <summary>
    /// Only sets the object's ID to -1. The entry stays in the list, Count does not change, and
    /// AddFirst can later fill that slot.
    /// </summary>
    public void Delete<T>(T value) where T : Savable
    {
        if (!Data.Data.ContainsKey(typeof(T).Name))
            return;
        var list = Data.Data[typeof(T).Name];
        if (value.ID < 0 || value.ID >= list.Count)
            return;
        value.ID = -1;
    }

    /// <summary>
    /// Fills the first slot whose entry has ID -1, and appends only if there is none.
    /// </summary>
    public void AddFirst<T>(T value) where T : Savable
    {
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            Data.Data.Add(name, new List<Savable>());
        var list = Data.Data[name];
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ID == -1)
            {
                list[i] = value;
                value.Init(Config);
                value.ID = i;
                return;
            }
        }
        Add(value);
    }

    public void Add<T>(T value) where T : Savable
    {
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            Data.Data.Add(name, new List<Savable>());
        Data.Data[name].Add(value);
        value.Init(Config);
        // The new ID is the object's index in its type's list.
        value.ID = Data.Data[name].Count - 1;
    }

    public void Add<T>(List<T> values) where T : Savable
    {
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            Data.Data.Add(name, new List<Savable>());
        // Skips values already stored at their own ID, so adding the same object again does not
        // duplicate it. An object with ID 3 that is already list[3] is skipped, but repeats inside
        // values are not filtered.
        values = values.Where(v => (v.ID < 0 || v.ID >= Data.Data[name].Count || Data.Data[name][v.ID] != v)).ToList();
        var c = Data.Data[name].Count;
        Data.Data[name].AddRange(values);
        // Only the appended items are initialised and numbered.
        for (int i = c; i < Data.Data[name].Count; i++)
        {
            Data.Data[name][i].Init(Config);
            Data.Data[name][i].ID = i;
        }
    }

    /// <summary>
    /// Removes the whole list for the type, so the next Add starts again at ID 0.
    /// </summary>
    public void Clear<T>()
    {
        var name = typeof(T).Name;
        Data.Data.Remove(name);
    }

    /// <summary>
    /// Returns the first match in ID order, or null if nothing matches.
    /// </summary>
    public T QuerySingle<T>(Func<T, bool> predicate) where T : Savable
    {
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            return null;
        var list = Data.Data[name];
        for (int value = 0; value < list.Count; value++)
        {
            var v = Get<T>(value);
            if (predicate(v))
                return v;
        }
        return null;
    }

    public List<T> Query<T>(Func<T, bool> predicate) where T : Savable, new()
    {
        List<T> ret = new List<T>();
        var name = typeof(T).Name;
        if (!Data.Data.ContainsKey(name))
            return ret;
        var list = Data.Data[name];
        for (int value = 0; value < list.Count; value++)
        {
            var v = Get<T>(value);
            if (predicate(v))
                ret.Add(v);
        }
        return ret;
    }

    public Banpick.MultiNetwork GetNetwork(int idx)
    {
        return Network as Banpick.MultiNetwork;
    }

    private List<Banpick.PickInfo> GetPick(Game game, TeamType team)
    {
        List<Banpick.PickInfo> list = new List<Banpick.PickInfo>();
        foreach (var champ in game.FindChampions(c => c.Team == team))
            list.Add(new Banpick.PickInfo(champ.Athlete, champ.InfoIndex));
        return list;
    }

    /// <summary>
    /// Collects each side's picks and fits the network to them, together with both scores and
    /// strategies.
    /// </summary>
    public void AdjustNetwork(int idx, Game game, TeamType my)
    {
        var bluePicks = GetPick(game, TeamType.Blue);
        var redPicks = GetPick(game, TeamType.Red);
        ((Banpick.IModel)Network).Fit(bluePicks, redPicks, game.BlueScore, game.RedScore, game.BlueStrategy, game.RedStrategy);
    }
}
