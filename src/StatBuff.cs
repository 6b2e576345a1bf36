/*
 * Serializable bundle of additive stat bonuses that can be summed with another bundle, raised from
 * a user's Magic by coefficients, or scaled by an integer percentage into a new bundle.
 */
using System;
using UnityEngine;

[Serializable]
public class StatBuff
{
    public int Attack;
    public int Magic;
    public int Defence;
    public int MaxHp;
    public int AttackSpeed;
    public int SkillSpeed;
    public int MoveSpeed;
    public int MoveSpeedMult;
    public int DefenceIgnore;
    public int Vamp;
    public int HealMult;
    public int HealedMult;
    public int TankMult;
    public bool SuperArmor;
    public bool NoTarget;
    public bool NoAllyTarget;

    /// <summary>
    /// Numeric fields are added, and the three flags combine with OR, so a flag set by any summed
    /// buff stays set.
    /// </summary>
    public void Add(StatBuff s)
    {
        Attack += s.Attack;
        Magic += s.Magic;
        Defence += s.Defence;
        MaxHp += s.MaxHp;
        AttackSpeed += s.AttackSpeed;
        SkillSpeed += s.SkillSpeed;
        MoveSpeed += s.MoveSpeed;
        MoveSpeedMult += s.MoveSpeedMult;
        Vamp += s.Vamp;
        HealMult += s.HealMult;
        HealedMult += s.HealedMult;
        TankMult += s.TankMult;
        DefenceIgnore += s.DefenceIgnore;
        SuperArmor |= s.SuperArmor;
        NoTarget |= s.NoTarget;
        NoAllyTarget |= s.NoAllyTarget;
    }

    /// <summary>
    /// Only attack and skill speed change, each gaining its coefficient times user.Magic, floored,
    /// e.g. 0.5 * 33 = 16.5 adds 16.
    /// </summary>
    public void Add(Targetable user, StatBuffCoef coef)
    {
        AttackSpeed += Mathf.FloorToInt(coef.AttackSpeed * user.Magic);
        SkillSpeed += Mathf.FloorToInt(coef.SkillSpeed * user.Magic);
    }

    /// <summary>
    /// Integer percent scaling truncates toward zero, e.g. Attack 15 at v = 50 gives 7. Only
    /// Attack, Magic, Defence, MaxHp, AttackSpeed, MoveSpeed and MoveSpeedMult carry over; every
    /// other field stays 0 or false.
    /// </summary>
    public StatBuff Ratio(int v)
    {
        return new StatBuff()
        {
            Attack = Attack * v / 100,
            Magic = Magic * v / 100,
            Defence = Defence * v / 100,
            MaxHp = MaxHp * v / 100,
            AttackSpeed = AttackSpeed * v / 100,
            MoveSpeed = MoveSpeed * v / 100,
            MoveSpeedMult = MoveSpeedMult * v / 100,
        };
    }
}
