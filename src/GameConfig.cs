/*
 * Top-level configuration asset holding the game settings, the EntityInfo assets and a ban-pick
 * text asset. Name lookups use a dictionary built lazily on the first GetEntity call. Lookups by
 * champion index use a list that BuildChampions must fill before GetChampion, GetChampions,
 * GetChampionIndex or GetNowPatched are used. Patch queries are handed to PatchOrderData from the
 * global store.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig", menuName = "Config/GameConfig")]
public class GameConfig : ScriptableObject
{
    public GameSetting Setting;
    public List<EntityInfo> Entities;
    public TextAsset Banpick;

    private Dictionary<string, EntityInfo> Dict;

    private List<ChampionInfo> Champions;

    void BuildDict()
    {
        // The dictionary is built once, so entities added to Entities later are not picked up; for
        // a duplicate Name the last entity listed wins.
        if (Dict != null) return;
        Dict = new Dictionary<string, EntityInfo>();
        foreach (var entity in Entities)
        {
            Dict[entity.Name] = entity;
        }
    }

    public void BuildChampions()
    {
        // Champion ids are positions in this list, which follows the order of ChampionInfo entries
        // within Entities.
        Champions = Entities.OfType<ChampionInfo>().ToList();
    }
    
    public List<ChampionInfo> GetChampionsByPatch(int patch)
    {
        var patchOrder = Store.Global.Get<PatchOrderData>();
        return patchOrder.GetChampionsByPatch(patch);
    }

    public List<string> GetNowPatched(int patch)
    {
        var patchOrder = Store.Global.Get<PatchOrderData>();
        
        return patchOrder.GetNowPatched(patch).Select(id => Champions[id].Name).ToList();
    }
    
    public List<ChampionInfo> GetChampions() {
        return Champions;
    }

    public ChampionInfo GetChampion(int id)
    {
        // An id at or past the end of the list yields null.
        if (Champions.Count <= id) return null;
        return Champions[id];
    }

    public int GetChampionIndex(string name)
    {
        return Champions.FindIndex(c => c.Name == name);
    }

    public T GetEntity<T>(string name) where T : EntityInfo
    {
        BuildDict();
        if (!Dict.ContainsKey(name))
        {
            // A name that exists but is not a T also yields null, through the as cast below.
            return default(T);
        }

        return Dict[name] as T;
    }
}
