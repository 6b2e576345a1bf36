/*
 * Extension methods on ChampionCategory. ToKey maps each category to its localization key. Next
 * and Prev step through a fixed cycle, Total, Melee, Ranger, Magic, Priest, Assassin, that wraps
 * at both ends. A value outside those six makes each method throw InvalidOperationException.
 */
using System;

public static class ChampionCategoryExt
{
    public static string ToKey(this ChampionCategory category)
    {
        switch (category)
        {
            case ChampionCategory.Total: return "champion.category.total";
            case ChampionCategory.Melee: return "champion.category.melee";
            case ChampionCategory.Ranger: return "champion.category.ranger";
            // Magic maps to a key ending in magician, not magic.
            case ChampionCategory.Magic: return "champion.category.magician";
            case ChampionCategory.Priest: return "champion.category.priest";
            case ChampionCategory.Assassin: return "champion.category.assassin";
        }
        
        // Reached only for values without a case above, such as a category added to the enum but
        // not listed here.
        throw new InvalidOperationException();
    }
    
    public static ChampionCategory Next(this ChampionCategory category)
    {
        switch (category)
        {
            case ChampionCategory.Total: return ChampionCategory.Melee;
            case ChampionCategory.Melee: return ChampionCategory.Ranger;
            case ChampionCategory.Ranger: return ChampionCategory.Magic;
            case ChampionCategory.Magic: return ChampionCategory.Priest;
            case ChampionCategory.Priest: return ChampionCategory.Assassin;
            // Assassin wraps back to Total, so repeated Next calls cycle through all six
            // categories.
            case ChampionCategory.Assassin: return ChampionCategory.Total;
        }
        
        throw new InvalidOperationException();
    }
    
    public static ChampionCategory Prev(this ChampionCategory category)
    {
        switch (category)
        {
            // Prev is the inverse of Next, so Total steps back to Assassin.
            case ChampionCategory.Total: return ChampionCategory.Assassin;
            case ChampionCategory.Melee: return ChampionCategory.Total;
            case ChampionCategory.Ranger: return ChampionCategory.Melee;
            case ChampionCategory.Magic: return ChampionCategory.Ranger;
            case ChampionCategory.Priest: return ChampionCategory.Magic;
            case ChampionCategory.Assassin: return ChampionCategory.Priest;
        }
        
        throw new InvalidOperationException();
    }
}
