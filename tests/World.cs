using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shipped Assets/ loaded once, and a new game made from them as the new-game screen makes it.
/// </summary>
static class World
{
    static Config s_Config;

    /// <summary> Loads Assets/ (found by walking up from the test binaries) once and returns its Config. </summary>
    public static Config Load()
    {
        if (s_Config != null)
            return s_Config;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "tfm-tests-" + Environment.ProcessId));
        AssetLoader.LoadAll(FindAssets(AppContext.BaseDirectory) ?? FindAssets(SourceDir())
            ?? throw new DirectoryNotFoundException("no Assets/ above " + AppContext.BaseDirectory));
        return s_Config = AssetLoader.Get<Config>("Config");
    }

    static string FindAssets(string start)
    {
        for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "Assets")))
                return Path.Combine(dir.FullName, "Assets");
        return null;
    }

    // Builds with an artifacts path put the binaries outside the repository; the sources stay in it.
    static string SourceDir([CallerFilePath] string file = "") => Path.GetDirectoryName(file);

    /// <summary>
    /// The I18n object holding the shipped table; one left by another test with a smaller table is replaced.
    /// </summary>
    static void SetUpI18n()
    {
        var json = AssetLoader.Get<TextAsset>("I18n");
        if (I18n.Info != null && I18n.Info.Json == json)
            return;
        foreach (var old in GameObject.FindGameObjectsWithTag("I18n"))
            UnityEngine.Object.DestroyImmediate(old);
        var go = new GameObject("I18n");
        go.SetActive(false);
        go.tag = "I18n";
        go.AddComponent<I18n>().Json = json;
        go.SetActive(true);
    }

    /// <summary>
    /// A fresh game in Store.Global, as NewGamePanel.StartGame makes it (without the scene change).
    /// </summary>
    public static TodayData NewGame(GamePlusData plus = null)
    {
        var config = Load();
        SetUpI18n();
        var slot = $"slot_{DateTime.UtcNow.Ticks}.{Store.Ext}";
        PlayerPrefs.SetString("RecentPlaying", slot);
        Store.Global = new Store(config, slot, false);
        GameData.CreateNewGame(new TeamInfo { NameKey = "Testers", Symbol = 1 }, "Coach", 0, config, config.Hair, plus);
        return Store.Global.Get<TodayData>();
    }

    /// <summary>
    /// A screen component as its scene holds it: config fields hold the shipped assets, other object
    /// fields blank children (filled alike for the project's own components). It sits under a layout,
    /// as news bodies do in the news panel. Awake runs, Start does not (it needs the scene's input).
    /// </summary>
    public static T Screen<T>() where T : Component
    {
        T made = null;
        Engine.Build(() =>
        {
            var layout = Child(null, "Layout");
            layout.AddComponent<Syvovan.UI.UIElement>();
            layout.AddComponent<Syvovan.UI.UILayout>().enabled = false;
            made = (T)Fill(Child(layout, typeof(T).Name).AddComponent(typeof(T)), 0);
        });
        return made;
    }

    /// <summary>
    /// A prefab carrying T (and the components its code takes from beside it), filled as by Screen,
    /// for the fields the code instantiates.
    /// </summary>
    public static GameObject Prefab<T>(params Type[] beside) where T : Component
    {
        GameObject made = null;
        Engine.Build(() =>
        {
            made = Child(null, typeof(T).Name);
            foreach (var type in beside.Prepend(typeof(T)))
                Fill(made.AddComponent(type), 0);
            Engine.MakePrefab(made);
        });
        return made;
    }

    static Component Fill(Component c, int depth)
    {
        for (var t = c.GetType(); t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var type = f.FieldType;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsNotSerialized || f.GetValue(c) is UnityEngine.Object o && o)
                    continue;
                if (typeof(ScriptableObject).IsAssignableFrom(type))
                    f.SetValue(c, AssetLoader.All<UnityEngine.Object>().FirstOrDefault(type.IsInstanceOfType));
                else if (type == typeof(GameObject))
                    f.SetValue(c, Child(c.gameObject, f.Name));
                else if (type == typeof(Transform) || type == typeof(RectTransform))
                    f.SetValue(c, Child(c.gameObject, f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth < 3)
                {
                    var child = Child(c.gameObject, f.Name);
                    var part = child.AddComponent(type);
                    // The project's own parts sit on images, which their code takes.
                    if (type.Assembly != typeof(Component).Assembly && !typeof(Graphic).IsAssignableFrom(type))
                        child.AddComponent<Image>().sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
                    f.SetValue(c, type.Assembly == typeof(Component).Assembly ? part : Fill(part, depth + 1));
                }
                else if (f.GetValue(c) == null && type == typeof(string))
                    f.SetValue(c, "");
                else if (f.GetValue(c) == null && (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            }
        return c;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }
}
