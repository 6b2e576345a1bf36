/*
 * Raises per-level caps and nudges an athlete's Attack and Defence toward a target sum.
 * AdjustAthlete derives that target and a cap from today's data, the season and the game
 * difficulty. AdjustStat then adds points one at a time through AddStat, which checks each stat
 * against its cap. AdjustLimit reshapes the StatMax and ExpMax tables, and Adjust separately lifts
 * an athlete toward the averages of a given list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class AIGrowthData : Savable
{
    public int PlayerLevel;

    public int[] StatMax = new int[]{22, 26, 30, 34, 38, 46, 54, 62, 70, 75};
    public int[] ExpMax = new int[]{8, 11, 13, 16, 20, 24, 28, 32, 36, 40};


    /// <summary>
    /// Lifts every entry at or below PlayerLevel toward its upper neighbour. It walks downward so
    /// each entry uses the already-raised value above it. With PlayerLevel 2: StatMax[2] = (34 +
    /// 30) / 2 = 32, then [1] = (32 + 26) / 2 = 29, then [0] = (29 + 22) / 2 = 25; integer division
    /// truncates.
    /// </summary>
    public void AdjustLimit()
    {
        if (PlayerLevel == StatMax.Length - 1)
        {
            // At the top level the last cap becomes at least 95, so 75 turns into 95 and each
            // later call adds 10 more.
            StatMax[PlayerLevel] = Mathf.Max(StatMax[PlayerLevel] + 10, 95);
        }
        for(int i = Mathf.Min(StatMax.Length - 2, PlayerLevel); i >= 0; i--)
        {
            int upper = StatMax[i + 1];
            int upperExp = ExpMax[i + 1];

            StatMax[i] = (upper + StatMax[i]) / 2;
            ExpMax[i] = (upperExp + ExpMax[i]) / 2;
        }
    }

    private void AdjustStat(int level, int statSumEver, Athlete athlete, int statMax)
    {
        int current = athlete.Attack + athlete.Defence;      
        
        // From level 4 an athlete far below the target catches up without a roll. With statSumEver
        // 50, a sum of 42 gets two points and a sum of 43 to 45 gets one.
        if (level >= 4)
        {
            if (current < statSumEver - 7)
            {
                AddStat(athlete, statMax);             
                AddStat(athlete, statMax);                
                return;
            } 
            else if (current < statSumEver - 4)
            {
                AddStat(athlete, statMax);              
                return;
            }
        }
         
        // Otherwise one point is added with a chance of 0.1. The chance is tripled when the sum is
        // more than 2 below the target and halved when it is more than 2 above.
        float prob = 0.1f;
        
        if (current < statSumEver - 2)
        {
            prob *= 3;
        }
        else if (current > statSumEver + 2)
        {
            prob *= 0.5f;
        }
        else if (current > statSumEver + 4)
        {
            prob *= 0.25f;
        }

        if (Random.Range(0f, 1f) > prob)
            return;
        
        AddStat(athlete, statMax);
    }

    private void AdjustExp(int level, int expSumEver, Athlete athlete, int expMax)
    {
        // Same pattern for experience. From level 4, a BestExp more than 5 below expSumEver adds
        // two points and one 4 or 5 below adds one; otherwise a chance starting at 0.1 is set by
        // StatSum.
        if (level >= 4)
        {
            if (athlete.BestExp < expSumEver - 5)
            {
                AddExp(athlete, expMax);
                AddExp(athlete, expMax);
                return;
            }
            else if (athlete.BestExp < expSumEver - 3)
            {
                AddExp(athlete, expMax);
                return;
            }
        }

        float prob = 0.1f;
        
        if (athlete.StatSum < expSumEver - 1)
        {
            prob *= 5;
        }
        else if (athlete.StatSum > expSumEver + 2)
        {
            prob *= 0.5f;
        }
        else if (athlete.StatSum > expSumEver + 4)
        {
            prob *= 0.25f;
        }

        if (Random.Range(0f, 1f) > prob)
            return;
        
        AddExp(athlete, expSumEver);   
    }

    public void AdjustAthlete(int level, Athlete athlete)
    {
        if (athlete.Team == null)
            return;

        GameDifficulty difficulty = (Store.Global.Get<GamePlusData>()) == null ? GameDifficulty.Normal : Store.Global.Get<GamePlusData>().Difficulty;

        int statLimit = StatMax[level] + Store.Global.Config.Difficulty.GetLimit(difficulty);
        int expLimit = ExpMax[level];

        TodayData common = Store.Global.Get<TodayData>();
        // The season correction is Season minus 2023, clamped to 0..6. A Season of 2023 plus k
        // adds k for k up to 6, and smaller values add 0.
        int seasonCorrection = Mathf.Clamp(common.Time.Season - 2021 - 2, 0, 6);

        int statSumEver = common.StatLevel + seasonCorrection + Store.Global.Config.Difficulty.GetRelative(difficulty, level);
        
        AdjustStat(level, statSumEver, athlete, statLimit);
    }

    private void AddStat(Athlete athlete, int statMax)
    {
        List<int> choice = new List<int>();

        if (athlete.Attack < statMax + athlete.LimitAdjust.Attack) choice.Add(0);
        if (athlete.Defence < statMax + athlete.LimitAdjust.Defence) choice.Add(1);
        
        if (choice.Count == 0) return;

        var selected = choice.RandomSelect(new UnityRandom());
        if (selected == 0) 
        {
            athlete.AddAttack(1);
        }
        else
        {
            athlete.AddDefence(1);
        }
    }

    private void AddExp(Athlete athlete, int expMax)
    {
        List<int> choice = new List<int>();
        
        for (int i  = 0; i < 4; i++)
        {
            if (athlete.GetExp(i) < expMax + athlete.LimitAdjust.Exps[i]) 
                choice.Add(i); 
        }
        
        if (choice.Count == 0) return;
        
        var selected = choice.RandomSelect(new UnityRandom());
        athlete.AddExp(selected, 1);
    }

    public void Adjust(Athlete athlete, List<Athlete> others)
    {
        int AttackAverage = others.Sum(o => o.Attack) / Mathf.Max(1, others.Count);
        int DefenceAverage = others.Sum(o => o.Defence) / Mathf.Max(1, others.Count);

        int remain = Mathf.Max(0, AttackAverage - athlete.Attack) + Mathf.Max(0, DefenceAverage - athlete.Defence);

        // The combined shortfall is split at random, whichever stat fell short. Averages 40 and 38
        // against 35 and 40 give remain 5, and a roll of 0.42 gives attackUp 2 and defenceUp 3.
        int attackUp = Mathf.RoundToInt(remain * Random.Range(0f, 1f));
        int defenceUp = remain - attackUp;

        athlete.AddAttack(attackUp);
        athlete.AddDefence(defenceUp);
    }
}
