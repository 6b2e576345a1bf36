/*
 * Acts as the root asset that references the game, growth, league, difficulty, look, sponsor, item
 * and recruit configs and offers lookups over them. Most lookups use List.Find, so they return the
 * first match, or null when nothing matches. The team searches scan the five competition tiers
 * from Amateur to Worlds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "Config", menuName = "Config/Config")]
public class Config : ScriptableObject
{
    public GameConfig Game;
    public GrowthConfig Growth;
    public List<EntityViewInfo> ViewInfo;
    public List<EffectInfo> EffectInfo;
    public List<ButtonInfo> ButtonInfo;
    public List<AxisInfo> AxisInfo;
    public List<AthleteConfig> StartMember;
    public List<SfxInfo> Sfxs;

    public LeagueConfig Amateur;
    public LeagueConfig SemiPro;
    public LeagueConfig Pro2;
    public LeagueConfig Pro;
    public TournamentConfig Worlds;

    public DifficultySetting Difficulty;

    public HairConfig Hair;

    public SponserConfig Sponser;

    public List<ItemConfig> Headset;
    public List<ItemConfig> Controller;
    public List<ItemConfig> Chair;
    public List<ItemConfig> Uniform;
    /// <summary>
    /// Builds a fresh outer list on every read, always in the order Headset, Controller, Chair,
    /// Uniform, so an index picks an item slot.
    /// </summary>
    public List<List<ItemConfig>> Items { get => new List<List<ItemConfig>>() { Headset, Controller, Chair, Uniform }; }

    public List<RecruitConfig> Recruits;

    public T GetEntityInfo<T>(string name) where T : EntityInfo
    {
        return Game.GetEntity<T>(name);
    }

    public SfxInfo GetClip(string key)
    {
        if(key == "")
        {
            return null;
        }
        return Sfxs.Find(info => info.Name == key);
    }

    public TeamConfig FindTeam(string name)
    {
        // Copies the tier team lists into one list, so a name defined in several tiers resolves to
        // the lowest tier's entry.
        var list = new List<TeamConfig>(Amateur.Teams);
        list.AddRange(SemiPro.Teams);
        list.AddRange(Pro2.Teams);
        list.AddRange(Pro.Teams);
        list.AddRange(Worlds.Teams);
        return list.Find(c => c.Name == name);
    }

    public TeamConfig FindTeamBySymbol(int symbol)
    {
        var list = new List<TeamConfig>(Amateur.Teams);
        list.AddRange(SemiPro.Teams);
        list.AddRange(Pro2.Teams);
        list.AddRange(Pro.Teams);
        list.AddRange(Worlds.Teams);
        return list.Find(c => c.Symbol == symbol);
    }
    /// <summary>
    /// On a pad the outline flag chooses between Image and Outline. Otherwise the keyboard sprite
    /// is returned whatever the flag says. Every requested type needs an entry in ButtonInfo.
    /// </summary>
    public Sprite GetButton(ButtonType type, bool outline)
    {
        var info = ButtonInfo.Find(b => b.Type == type);
        if(InputHandler.IsPad)
        {
            if(!outline)
            {
                return info.Image;
            }
            else
            {
                return info.Outline;
            }
        }
        else
        {
            return info.Keyboard;
        }
    }
    /// <summary>
    /// Unlike GetButton, this ignores InputHandler.IsPad and has no keyboard sprite.
    /// </summary>
    public Sprite GetAxis(AxisType type, bool outline)
    {
        var info = AxisInfo.Find(b => b.Type == type);
        if(!outline)
        {
            return info.Image;
        }
        else
        {
            return info.Outline;
        }
    }
    public EntityViewInfo GetEntityViewInfo(string name)
    {
        return ViewInfo.Find(v => v.Name == name);
    }
    public GameObject GetEffect(string name)
    {
        var effect = EffectInfo.Find(v => v.Name == name);
        return effect?.EffectPrefab;
    }

    /// <summary>
    /// Levels 1 to 5 map to Amateur, SemiPro, Pro2, Pro and Worlds; any other level returns null.
    /// </summary>
    public CompetitionConfig GetCompetitionConfigByLevel(int level)
    {
        if(level == 1)
        {
            return Amateur;
        }
        if(level == 2)
        {
            return SemiPro;
        }
        if(level == 3)
        {
            return Pro2;
        }
        if(level == 4)
        {
            return Pro;
        }
        if(level == 5)
        {
            return Worlds;
        }
        return null;
    }
}
