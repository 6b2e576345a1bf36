/*
 * Keeps one object alive across scenes that connects to Steam and to a GOG Galaxy manager on the
 * same object. The first instance starts the Steam client and syncs each Steam cloud file into
 * Store. Static helpers handle cloud files through Steam, with writes also copied into GOG
 * storage, as well as achievements through GOG and stats through Steam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Steamworks;
using UnityEngine;

public class SteamworksHandler : MonoBehaviour
{
	private const uint SteamAppId = 0; // placeholder

	static private SteamworksHandler Instance;
	GogGalaxyManager Gog;

	/// <summary>
	/// Later instances return before DontDestroyOnLoad. If Steam fails to start, the error is
	/// logged and the cloud sync is skipped.
	/// </summary>
	void Awake()
	{
		if (Instance)
			return;
        
		Instance = this;

		DontDestroyOnLoad(gameObject);

		this.Gog = GetComponent<GogGalaxyManager>();

		try
		{
            SteamClient.Init(SteamAppId, false);
            this.SyncCloud();
		}
		catch(Exception e)
		{
            Debug.Log($"steam loading error : {e}");
		}
	}

    private void SyncCloud()
    {
		foreach (var f in SteamRemoteStorage.Files)
            Store.SyncFile(f);
    }

	/// <summary>
	/// Steam callbacks are dispatched only here, once per frame.
	/// </summary>
	void Update()
	{
		SteamClient.RunCallbacks();
	}

	void OnApplicationQuit()
	{
		SteamClient.Shutdown();
	}

	static public void DeleteFile(string name)
	{
		try
		{
			SteamRemoteStorage.FileDelete(name);
		}
		catch(Exception e)
		{
			Debug.Log(e);
		}
	}

	/// <summary>
	/// The GOG copy reads the file at persistentDataPath/name rather than the bytes passed in. Any
	/// exception is logged, not thrown.
	/// </summary>
	static public void WriteFile(string name, byte[] contents)
	{
		try
		{
			SteamRemoteStorage.FileWrite(name, contents);
			if(Instance.Gog.IsLoggedOn(false))
				Instance.Gog.Storage.CopyFileToLocalStorage(Path.Combine(Application.persistentDataPath, name));
		}
		catch(Exception e)
		{
            Debug.Log(e);
		}
	}

	/// <summary>
	/// Unlike the write and delete helpers, these have no try/catch, so Steam errors reach the
	/// caller.
	/// </summary>
	static public IEnumerable<string> ListFile()
	{
		return SteamRemoteStorage.Files;
	}

	static public byte[] ReadFile(string name)
	{
		return SteamRemoteStorage.FileRead(name);
	}

	/// <summary>
	/// Achievements go through GOG, and this does nothing when there is no instance.
	/// </summary>
	static public void SetAchievement(string name)
	{
		if (!Instance)
			return;
		
        try
		{
			Instance.Gog.StatsAndAchievements.SetAchievement(name);
		}
		catch(Exception e)
		{
			Debug.Log($"GetAchievement error : {e}");
		}

	}

	static public void AddStatInt(string stat, int added)
	{
		if (!Instance)
			return;

		try
		{
			SteamUserStats.AddStat(stat, added);
			SteamUserStats.StoreStats();
		}
		catch(Exception e)
		{
            Debug.Log($"steam add stat error : {e}");
		}
	}

	/// <summary>
	/// Can only raise the stored value. For example, if the current value is 5 and 3 is passed, 5
	/// is kept.
	/// </summary>
	static public void MaxStatInt(string stat, int value)
	{
		if (!Instance)
			return;

		try
		{
            var current = SteamUserStats.GetStatInt(stat);
            SteamUserStats.SetStat(stat, Mathf.Max(current, value));
            SteamUserStats.StoreStats();
		}
		catch(Exception e)
		{
            Debug.Log($"steam max stat error : {e}");
		}
	}
}
