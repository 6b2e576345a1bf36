/*
 * Converts between experience and level values with a power curve, and draws randomized experience
 * gains from age tables chosen by potential.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ExpParams
{
    public float Base;
    public float Mul;
    public float Exp;
    /// <summary>
    /// Inverts GetExp and rounds down, and anything below the cost of level 1 gives 1. With Base 0,
    /// Mul 10 and Exp 2, GetExp(3) is 90 and GetStat(100) is the floor of the square root of 10,
    /// which is 3.
    /// </summary>
    public int GetStat(int exp)
    {
        if(exp < GetExp(1))
        {
            return 1;
        }
        return Mathf.FloorToInt(Mathf.Pow((exp - Base) / Mul, 1/Exp));
    }

    public int GetExp(int stat)
    {
        return Mathf.CeilToInt(Mul * Mathf.Pow(stat, Exp) + Base);
    }
}

[System.Serializable]
public class GetByAge
{
    public List<int> Value;
    /// <summary>
    /// Index 0 is age 17. Younger ages clamp to the first entry, and ages past the end of the list
    /// clamp to the last.
    /// </summary>
    public int Get(int age)
    {
        return Value[Mathf.Clamp(age - 17, 0, Value.Count - 1)];
    }
}

[CreateAssetMenu(fileName = "GrowthConfig", menuName = "Config/GrowthConfig")]
public class GrowthConfig : ScriptableObject
{
    public ExpParams Stat;
    public ExpParams Champ;

    public List<GetByAge> BaseGet;
    public List<GetByAge> TrainingPointGet;

    public int GetTrainingExp(int age, int poten, int training)
    {
        return Mathf.RoundToInt(Random.Range(0.9f, 1.1f) * TrainingPointGet[poten].Get(age) * training);
    }

    public int GetBaseExp(int age, int poten)
    {
        return Mathf.RoundToInt(Random.Range(0.9f, 1.1f) * BaseGet[poten].Get(age));
    }
}
