/*
 * A named set of stat changes. Merge adds two sets field by field and keeps this set's name, and
 * IsBuff reports whether any field helps.
 */
#pragma warning disable 0649
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class PatchData
{
    public string Name;
    public int Attack;
    public int Magic;
    public int Defence;
    public int MaxHp;
    public int AttackSpeed;
    public int SkillCool;

    public PatchData(string name)
    {
        Name = name;
    }

    public PatchData Merge(PatchData other)
    {
        return new PatchData(Name)
        {
            Attack = Attack + other.Attack,
            Magic = Magic + other.Magic,
            Defence = Defence + other.Defence,
            MaxHp = MaxHp + other.MaxHp,
            AttackSpeed = AttackSpeed + other.AttackSpeed,
            SkillCool = SkillCool + other.SkillCool,
        };
    }
    public bool IsBuff
    {
        get
        {
            // For AttackSpeed and SkillCool a lower value counts as a buff. One helpful field is
            // enough, so Attack +5 with Defence -10 still returns true.
            return Attack > 0 || Magic > 0 || Defence > 0 || MaxHp > 0 || AttackSpeed < 0 || SkillCool < 0;
        }
    }
}
