/*
 * Describes equipment items and their options. Each option is stored as a class name plus JSON and
 * turned back into an ItemOptionConfig subclass when accessed. The subclasses give a bonus amount
 * and a localized description, and the extension methods total one kind of bonus across a list of
 * deserialized options.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using System;

[Serializable]
public class ItemOption
{
    public string ClassName;
    public string Json;
    /// <summary>
    /// Deserializes anew on every read into the type named by ClassName, which Type.GetType must
    /// resolve. The as cast yields null if the result is not an ItemOptionConfig.
    /// </summary>
    public ItemOptionConfig Data => JsonConvert.DeserializeObject(Json, Type.GetType(ClassName)) as ItemOptionConfig;
}

[Serializable]
public class ItemConfig
{
    public int ID;
    public int Order;
    public int Level;
    public bool FromMaking;
    public ItemType Type;
    public List<ItemOption> Options;
    public Sprite Icon;

    /// <summary>
    /// Any level outside 0 to 4, including negative ones, gets the level-0 price of 10.
    /// </summary>
    public int Price => Level switch
    {
        0 => 10,
        1 => 30,
        2 => 150,
        3 => 1000,
        4 => 3000,
        _ => 10,
    };

    /// <summary>
    /// The keys embed the numeric item type and ID, so Type 2 with ID 5 gives
    /// item.name.type2[5].name and item.name.type2[5].cond.
    /// </summary>
    public string Key => $"item.name.type{(int)Type}[{ID}].name";
    public string Condition => $"item.name.type{(int)Type}[{ID}].cond";
    /// <summary>
    /// Deserializes every option on each read and joins their localized descriptions with two
    /// spaces.
    /// </summary>
    public string Desc => string.Join("  ", Options.Select(option => option.Data.Desc));
}

[Serializable]
public class ItemOptionConfig
{
    /// <summary>
    /// JsonIgnore keeps these computed members out of the stored option JSON. Desc uses whichever
    /// I18n table is current when it is read.
    /// </summary>
    [JsonIgnore] public virtual string EditorName => "옵션";
    [JsonIgnore] public string Desc => GetDesc(global::I18n.Info.Table);
    public virtual string GetDesc(I18nTable table) => "";
}


/// <summary>
/// Each sum counts only options of the matching subclass, so an empty list, or one with no such
/// option, gives 0.
/// </summary>
public static class ItemOptionConfigExt
{
    public static int GetAttackBuff(this List<ItemOptionConfig> options) => options.OfType<ItemAttackConfig>().Aggregate(0, (acc, r) => acc + r.Attack);
    public static int GetDefenceBuff(this List<ItemOptionConfig> options) => options.OfType<ItemDefenceConfig>().Aggregate(0, (acc, r) => acc + r.Defence);
    public static int GetAttackSpeedBuff(this List<ItemOptionConfig> options) => options.OfType<ItemAttackSpeedConfig>().Aggregate(0, (acc, r) => acc + r.AttackSpeed);
    public static int GetSkillSpeedBuff(this List<ItemOptionConfig> options) => options.OfType<ItemSkillConfig>().Aggregate(0, (acc, r) => acc + r.Value);
    public static int GetChampBuff(this List<ItemOptionConfig> options, string name) => options.OfType<ItemChampionConfig>().Where(c => c.Name == name).Aggregate(0, (acc, r) => acc + r.Value);
    /// <summary>
    /// Only options whose category equals the argument are counted, so a Total option is not added
    /// when another category is asked for.
    /// </summary>
    public static int GetChampBuff(this List<ItemOptionConfig> options, ChampionCategory category) => options.OfType<ItemChampionCategoryConfig>().Where(c => c.Category == category).Aggregate(0, (acc, r) => acc + r.Value);
    public static int GetVampBuff(this List<ItemOptionConfig> options) => options.OfType<ItemVampConfig>().Aggregate(0, (acc, r) => acc + r.Value);
}




[Serializable]
public class ItemAttackConfig : ItemOptionConfig
{
    public int Attack;
    public override string EditorName => "공격력";
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.attack", table, false).Build(new() { { "value", $"{Attack}" } });
}

[Serializable]
public class ItemAttackSpeedConfig : ItemOptionConfig
{
    public int AttackSpeed;
    public override string EditorName => "공격 속도";
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.attack_speed", table, false).Build(new() { { "value", $"{AttackSpeed}" } });
}

[Serializable]
public class ItemChampionCategoryConfig : ItemOptionConfig
{
    public ChampionCategory Category;
    public int Value;
    public override string EditorName => "챔피언 카테고리 숙련도";
    /// <summary>
    /// A Total category means the bonus applies to all champions and uses its own text.
    /// </summary>
    public override string GetDesc(I18nTable table) => Category == ChampionCategory.Total 
    ? new I18nString("item.desc.champion_all", table, false).Build(new() { { "value", $"{Value}" } }) 
    : new I18nString("item.desc.champion", table, false).Build(new() { { "category", $"{Category.ToKey()}" }, { "value", $"{Value}" } });
}

[Serializable]
public class ItemChampionConfig : ItemOptionConfig
{
    public string Name;
    public int Value;
    public override string EditorName => "개별 챔피언 숙련도";
    /// <summary>
    /// The name placeholder gets a lowercase champion.* key rather than the raw champion name.
    /// </summary>
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.champion_one", table, false).Build(new() { { "value", $"{Value}" }, { "name", $"champion.{Name.ToLower()}" } });
}

[Serializable]
public class ItemDefenceConfig : ItemOptionConfig
{
    public int Defence;
    public override string EditorName => "방어력";
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.defence", table, false).Build(new() { { "value", $"{Defence}" } });
}

[Serializable]
public class ItemSkillConfig : ItemOptionConfig
{
    public int Value;
    public override string EditorName => "스킬 속도";
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.skill", table, false).Build(new() { { "value", $"{Value}" } });
}

[Serializable]
public class ItemStreamingConfig : ItemOptionConfig
{
    /// <summary>
    /// This option and ItemTrainingConfig keep the base EditorName.
    /// </summary>
    public int Streaming;
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.streaming", table, false).Build(new() { { "value", $"{Streaming}" } });
}

[Serializable]
public class ItemTrainingConfig : ItemOptionConfig
{
    public int Training;
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.training", table, false).Build(new() { { "value", $"{Training}" } });
}

[Serializable]
public class ItemVampConfig : ItemOptionConfig
{
    public int Value;
    public override string EditorName => "흡혈";
    public override string GetDesc(I18nTable table) => new I18nString("item.desc.vamp", table, false).Build(new() { { "value", $"{Value}" } });
}
