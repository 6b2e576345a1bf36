// Stand-in for UnityEngine's Time, Application, PlayerPrefs, Debug, Screen, Cursor, Input and Resources (Unity engine, not rebuilt).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        // PERSISTENT_DATA_PATH, else save/ in the current folder; created if missing.
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                var path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "save" : env);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath => Path.GetFullPath("Assets");
        public static bool isPlaying => true;
        public static string version => "1.0";

        /// <summary>
        /// The language comes from the LANG variable here, not from the operating system as in
        /// Unity, and only five languages are known: "zh_TW.UTF-8" gives ChineseTraditional because
        /// that test comes before the plain "zh" one, while "fr_FR" or an unset LANG gives Unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ko")) return SystemLanguage.Korean;
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK") || lang.StartsWith("zh_MO")) return SystemLanguage.ChineseTraditional;
                if (lang.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("en")) return SystemLanguage.English;
                return SystemLanguage.Unknown;
            }
        }

        // Ends the frame loop; OnApplicationQuit is sent at the end of the current frame.
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum SystemLanguage { ChineseSimplified, ChineseTraditional, English, Korean, Russian, Unknown }

    // Kept in PlayerPrefs.json in persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Data;
        static string s_File;

        static Dictionary<string, object> Data
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != s_File)
                {
                    s_File = file;
                    s_Data = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
                }
                return s_Data;
            }
        }

        static void Set(string key, object value) { Data[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void Save() { if (s_Data != null) File.WriteAllText(s_File, JsonConvert.SerializeObject(s_Data)); }
    }

    // Writes to the console's error stream, so that it stays apart from what the host prints.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        // Kept in PlayerPrefs across runs, as the player keeps it ("Screenmanager Fullscreen mode": 1 full screen, 3 windowed).
        public static bool fullScreen
        {
            get => PlayerPrefs.GetInt("Screenmanager Fullscreen mode", 1) != 3;
            set => PlayerPrefs.SetInt("Screenmanager Fullscreen mode", value ? 1 : 3);
        }
        /// <summary>
        /// Both start at a fixed 1920 by 1080 and change only through SetResolution, whereas Unity
        /// reports the real screen or window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    // Nothing is pressed unless the host sets anyKey for a frame.
    public static class Input
    {
        public static bool anyKey { get; set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Each call makes a new object named after path without its extension, whereas Unity hands
        /// back one shared built-in asset.
        /// </summary>
        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            var r = (T)Activator.CreateInstance(typeof(T), true);
            r.m_Name = Path.GetFileNameWithoutExtension(path);
            return r;
        }
    }
}
