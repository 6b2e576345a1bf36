/*
 * Holds the data assets for entities. EntityInfo gives each asset a Name, ProjectileInfo adds
 * speed and range, and ChampionInfo adds combat stats, actions, passives, a category and a
 * ChampionAttribute block. ChampionInfo derives localization keys from the lowercased Name, looks
 * up actions by type and name, and builds Champion instances for a Game.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ChampionAttribute
{
    // 챔피언 공격타입
    public ChampionAttackType Attack;
    
    // 주 포지션
    public MatchPosition MainPosition;
    
    // 부 포지션
    public MatchPosition SubPosition;

    // 챔피언 스킬 아이콘
    public Sprite SkillIcon;
    // 챔피언 궁극기 아이콘
    public Sprite UltIcon;
    
    // 이하 수치형 데이터

    // 공격력
    public int Damage;
    // 방어력
    public int Defence;
    // 회복력
    public int Heal;
    public int Range;
    // 공격속도
    public int Speed;
    
    public int Level;

    public bool Shuffled;
    
    public bool NewPatched;
    public bool PatchAttack;
    public bool PatchMagic;
    public bool PatchHp;
    public bool PatchDefence;
    public bool PatchSkillCool;
    public bool PatchAttackSpeed;
}


[CreateAssetMenu(fileName = "Champion", menuName = "Config/Champion")]
public class ChampionInfo : EntityInfo
{
    public int Attack;
    public int Magic;
    public int Defence;
    public int MaxHp;
    
    public List<ActionBase> Actions;
    public List<ActionEffect> Passive;

    /// <summary>
    /// Keys are built from Name.ToLower(), so names that differ only in case share keys; e.g. Name
    /// "Archer" gives "champion.archer".
    /// </summary>
    public string NameKey => "champion." + Name.ToLower();
    public string DescKey => "champion.desc.detail." + Name.ToLower();
    public string SkillDescKey => "champion.desc.skill." + Name.ToLower() + ".normal";
    public string UltDescKey => "champion.desc.skill." + Name.ToLower() + ".ult";

    public ChampionCategory Category; // 챔피언 카테고리

    public ChampionAttribute Attribute; // 챔피언 속성

    public Action GetAction(string name)
    {
        // Shorthand for the generic lookup restricted to Action.
        return GetAction<Action>(name);
    }

    public T GetAction<T>(string name) where T : ActionBase
    {
        // Returns the first entry in Actions that is a T with the given Name, or null when none
        // matches; entries of other ActionBase types with that name are skipped.
        return Actions.Find(a => a is T && (((T)a).Name == name)) as T;
    }

    public virtual Champion Create(Game game, TeamType team, PatchData patch, LinkType link = LinkType.None)
    {
        // Same as the overload below, but it passes no position to the Champion constructor.
        return new Champion(game, this, team, patch, link);
    }

    public virtual Champion Create(Game game, TeamType team, Vector2Int pos, PatchData patch, LinkType link = LinkType.None)
    {
        return new Champion(game, this, team, pos, patch, link);
    }
}

public class EntityInfo : ScriptableObject
{
    public string Name;
}

[CreateAssetMenu(fileName = "Projectile", menuName = "Config/Projectile")]
public class ProjectileInfo : EntityInfo
{
    public int Speed;
    public int Range;
}
