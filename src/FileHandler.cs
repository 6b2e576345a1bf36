/*
 * Static helpers that resolve bare file names against Unity's persistent data path and pass them
 * to System.IO calls, plus thin wrappers around Unity PlayerPrefs for string, float and int
 * settings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class FileHandler
{
    /// <summary>
    /// Every file helper goes through this, so callers pass names relative to persistentDataPath.
    /// </summary>
    private static string GetPath(string fileName)
    {
        return Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
    }

    public static bool Exists(string fileName)
    {
        return File.Exists(GetPath(fileName));
    }

    public static void Copy(string src, string dest, bool overwrite)
    {
        File.Copy(GetPath(src), GetPath(dest), overwrite);
    }

    public static Stream OpenRead(string fileName)
    {
        return File.OpenRead(GetPath(fileName));
    }

    public static void Delete(string fileName)
    {
        File.Delete(GetPath(fileName));
    }
    public static System.DateTime GetLastWriteTime(string fileName)
    {
        return File.GetLastWriteTime(GetPath(fileName));
    }

    public static void WriteAllBytes(string fileName, byte[] bytes)
    {
        File.WriteAllBytes(GetPath(fileName), bytes);
    }

    public static byte[] ReadAllBytes(string fileName)
    {
        return File.ReadAllBytes(GetPath(fileName));
    }

    /// <summary>
    /// Searches only the top level of the persistent data directory; the returned entries are full
    /// paths rather than bare names.
    /// </summary>
    public static string[] GetFiles(string searchPattern)
    {
        return Directory.GetFiles(UnityEngine.Application.persistentDataPath, searchPattern);
    }

    static Dictionary<string, string> Prefs;
    /// <summary>
    /// Returns at once if Prefs is already loaded; otherwise it reads the prefs file and parses its
    /// UTF-8 text as a JSON map from string to string.
    /// </summary>
    private static void InitPrefsObject()
    {
        if (Prefs != null) return;
        var bytes = ReadAllBytes("prefs");
        if (bytes == null) Prefs = new Dictionary<string, string>();
        else Prefs = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(bytes));
    }

    /// <summary>
    /// Writes pending PlayerPrefs changes to storage; it does not touch the Prefs map above.
    /// </summary>
    public static void SavePrefsObject()
    {
        UnityEngine.PlayerPrefs.Save();
    }

    /// <summary>
    /// Each getter returns the given default when the key is absent.
    /// </summary>
    public static string GetPrefsString(string key, string defaultValue = "")
    {
        return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
    }
    public static void SetPrefsString(string key, string value)
    {
        UnityEngine.PlayerPrefs.SetString(key, value);
    }
    public static float GetPrefsFloat(string key, float defaultValue = 0f)
    {
        return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
    }
    public static void SetPrefsFloat(string key, float value)
    {
        UnityEngine.PlayerPrefs.SetFloat(key, value);
    }
    public static int GetPrefsInt(string key, int defaultValue = 0)
    {
        return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
    }
    public static void SetPrefsInt(string key, int value)
    {
        UnityEngine.PlayerPrefs.SetInt(key, value);
    }
}
