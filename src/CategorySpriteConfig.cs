/*
 * Maps each champion category to an icon sprite, with a second set of sprites for bonus icons.
 * Both lookups test the categories in the same order.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "CategorySpriteConfig", menuName = "UIConfig/CategorySpriteConfig")]
public class CategorySpriteConfig : ScriptableObject
{
    public Sprite Melee;
    public Sprite Ranger;
    public Sprite Assassin;
    public Sprite Priest;
    public Sprite Magician;
    public Sprite MeleeBonus;
    public Sprite RangerBonus;
    public Sprite AssassinBonus;
    public Sprite PriestBonus;
    public Sprite MagicianBonus;

    /// <summary>
    /// ChampionCategory.Magic maps to the Magician field. Any category not listed here, such as
    /// Total, yields null, so callers get no sprite for it.
    /// </summary>
    public Sprite Get(ChampionCategory category)
    {
        if(category == ChampionCategory.Assassin) return Assassin;
        if(category == ChampionCategory.Melee) return Melee;
        if(category == ChampionCategory.Ranger) return Ranger;
        if(category == ChampionCategory.Priest) return Priest;
        if(category == ChampionCategory.Magic) return Magician;
        return null;
    }
    public Sprite GetBonus(ChampionCategory category)
    {
        if(category == ChampionCategory.Assassin) return AssassinBonus;
        if(category == ChampionCategory.Melee) return MeleeBonus;
        if(category == ChampionCategory.Ranger) return RangerBonus;
        if(category == ChampionCategory.Priest) return PriestBonus;
        if(category == ChampionCategory.Magic) return MagicianBonus;
        return null;
    }
}
