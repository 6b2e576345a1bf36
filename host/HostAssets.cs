// The assets that the inspector gives the scenes' fields: those of Assets/, by type, by name where several fit.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

static class HostAssets
{
    // The scripts' assembly is loaded first, so that the loader finds their classes.
    public static void Load()
    {
        typeof(Config).Assembly.GetTypes();
        AssetLoader.LoadAll(Application.dataPath);
        // The entity view prefabs carry the view that GameView takes from them.
        foreach (var config in AssetLoader.All<Config>())
            foreach (var v in config.ViewInfo)
                if (v.ViewPrefab && !v.ViewPrefab.GetComponent<EntityView>())
                    Wiring.Carry(v.ViewPrefab, config.Game.Entities.Exists(e => e.Name == v.Name && e is ChampionInfo) ? typeof(ChampionView) : typeof(EntityView));
        // The news prefabs carry the body that NewsPanel takes from them, by the news' Type.
        var bodies = new[] { typeof(Ver2.NormalNewsContents), typeof(Ver2.NormalNewsContents), typeof(Ver2.NormalNewsContents),
            typeof(Ver2.SponserNewsContents), typeof(Ver2.RosterContents), typeof(Ver2.ContractNewsContents), typeof(Ver2.PatchContents),
            typeof(Ver2.PracticeNewsContents), typeof(Ver2.InterviewContents), typeof(Ver2.GlobalBanNewsContents) };
        foreach (var news in AssetLoader.All<NewsConfig>())
            for (int i = 0; i < news.NewsByType.Count && i < bodies.Length; i++)
                if (!news.NewsByType[i].GetComponent<Ver2.NewsContents>()) Wiring.Carry(news.NewsByType[i], bodies[i]);
        // The sponsor news' offer is in its contents panel, which the news hides once it is answered.
        foreach (var s in AssetLoader.All<NewsConfig>().SelectMany(n => n.NewsByType).Select(p => p.GetComponent<Ver2.SponserNewsContents>()).Where(s => s))
            Scenes.Under(s.ContentsPanel, new Component[] { s.Logo, s.Name, s.Condition, s.Pre, s.Income, s.Item }.Concat(s.Materials).ToArray());
    }

    public static Object Find(Type type, string name)
    {
        var fit = AssetLoader.All<Object>().Where(type.IsInstanceOfType).ToList();
        return fit.Count == 1 ? fit[0] : fit.FirstOrDefault(a => a.name == name);
    }

    public static T Get<T>(string name) where T : Object => AssetLoader.Get<T>(name) ?? throw new ArgumentException("no asset " + name);
}
