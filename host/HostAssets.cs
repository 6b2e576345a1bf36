// The assets that the inspector gives the scenes' fields: those of Assets/, by type, by name where several fit.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

static class HostAssets
{
    public static void Load() => AssetLoader.LoadAll(Application.dataPath);

    public static Object Find(Type type, string name)
    {
        var fit = AssetLoader.All<Object>().Where(type.IsInstanceOfType).ToList();
        return fit.Count == 1 ? fit[0] : fit.FirstOrDefault(a => a.name == name);
    }

    public static T Get<T>(string name) where T : Object => AssetLoader.Get<T>(name) ?? throw new ArgumentException("no asset " + name);
}
