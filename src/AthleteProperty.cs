/*
 * Athlete traits that the match code queries. Create builds a trait from a snake_case name by
 * turning it into a class name: "winning_mind" becomes AthleteWinningMindProperty. The base class
 * returns neutral values, meaning not applied, zero bonuses and an empty buff. Subclasses override
 * ID, and the target family supplies the enemy-targeting breaker. PropertyCheckData carries the
 * match snapshot each check reads.
 */
using System.Linq;
using System.Text;

public class PropertyCheckData
{
    public bool  IsInGame;
    public bool  IsLastSet;
    public bool  IsChange;
    public int   Hp;
    public int   MaxHp;
    /// <summary>
    /// Starts at 20 unless the caller sets it.
    /// </summary>
    public int   Condition = 20;
    public int   Kill;
    public int   BlueScore;
    public int   RedScore;
    public TeamType Team;
    public int   Frame;
    public int   NeedWin;
    public int   Champ;
}

[System.Serializable]
public class AthleteProperty
{
    /// <summary>
    /// -1 marks the base class; each subclass below returns its own distinct ID.
    /// </summary>
    public virtual int ID => -1;
    public string Name { get; private set; }

    public virtual bool IsApplyed(PropertyCheckData data)
    {
        return false;
    }

    public virtual int GetAttack(PropertyCheckData data)
    {
        return 0;
    }

    public virtual int GetDefence(PropertyCheckData data)
    {
        return 0;
    }

    public virtual int GetConditionEffect(PropertyCheckData data)
    {
        return 0;
    }

    /// <summary>
    /// Set on properties whose effect depends on live match state.
    /// </summary>
    public virtual bool InGameProperty => false;

    public virtual StatBuff GetBuff(PropertyCheckData data)
    {
        return new StatBuff();
    }

    /// <summary>
    /// Each underscore is skipped and the next character is upper-cased, as is the first character.
    /// The given name is stored unchanged in Name. The class is looked up by its bare name through
    /// Type.GetType.
    /// </summary>
    public static AthleteProperty Create(string name)
    {
        var sb = new StringBuilder();
        sb.Append(char.ToUpper(name[0]));
        for (int i = 1; i < name.Length; ++i)
        {
            if (name[i] == '_')
            {
                ++i;
                sb.Append(char.ToUpper(name[i]));
            }
            else
            {
                sb.Append(name[i]);
            }
        }

        var instance = System.Activator.CreateInstance(System.Type.GetType($"Athlete{sb}Property")) as AthleteProperty;
        instance.Name = name;
        return instance;
    }
}

[System.Serializable]
public class AthleteNullProperty : AthleteProperty
{
    public override int ID => 0;
}

/// <summary>
/// Nearest-target policy; its subclasses change the policy or swap in a special breaker.
/// </summary>
[System.Serializable]
public class AthleteTargetProperty : AthleteProperty
{
    public override int ID => 1;

    public virtual ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetBreaker(ActionTargetPolicy.Nearest, rnd, 9999);
    }
}

[System.Serializable]
public class AthleteTargetMinHpProperty : AthleteTargetProperty
{
    public override int ID => 2;

    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetBreaker(ActionTargetPolicy.MinHP, rnd, 9999);
    }
}

[System.Serializable]
public class AthleteChickenProperty : AthleteTargetProperty
{
    public override int ID => 3;

    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetChickenBreaker(rnd);
    }
}

[System.Serializable]
public class AthleteFastManProperty : AthleteProperty
{
    public override int ID => 4;
}

[System.Serializable]
public class AthleteWindProperty : AthleteProperty
{
    public override int ID => 5;
}

[System.Serializable]
public class AthleteThornProperty : AthleteProperty
{
    public override int ID => 6;
}

[System.Serializable]
public class AthleteSpearProperty : AthleteProperty
{
    public override int ID => 7;
}

[System.Serializable]
public class AthleteFastCastProperty : AthleteProperty
{
    public override int ID => 8;
}

/// <summary>
/// Has no behavior of its own; Athlete checks for this type to keep Condition at -10 or above,
/// while the negative type caps it at 9.
/// </summary>
[System.Serializable]
public class AthletePositiveProperty : AthleteProperty
{
    public override int ID => 9;
}

[System.Serializable]
public class AthleteNegativeProperty : AthleteProperty
{
    public override int ID => 10;
}

[System.Serializable]
public class AthleteSlowManProperty : AthleteProperty
{
    public override int ID => 11;
}

[System.Serializable]
public class AthleteWinningMindProperty : AthleteTargetProperty
{
    public override int ID => 12;

    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetBreaker(ActionTargetPolicy.LiveLong, rnd, 9999);
    }
}

[System.Serializable]
public class AthleteCockroachProperty : AthleteTargetProperty
{
    public override int ID => 13;

    public override ActionTargetBreaker CreateEnemyBreaker(IRandomInterface rnd)
    {
        return new ActionTargetCockroachBreaker(rnd);
    }

    public override bool IsApplyed(PropertyCheckData data)
    {
        // Applies only in game, at or below 30% health, computed in integers: Hp 300 with MaxHp
        // 1000 gives 3000 <= 3000, so it applies.
        return data.IsInGame && data.Hp * 10 <= data.MaxHp * 3;
    }
}
