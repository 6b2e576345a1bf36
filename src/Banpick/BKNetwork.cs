/*
 * Models a score as a flat tier plus linear terms kept for each target name, and lets each
 * coefficient be pulled toward the value that would have absorbed its proportional share of an
 * observed error. ChampSet creates a Pair for a target on first use, so scoring or adjusting an
 * unseen target adds an entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Banpick
{
    [Serializable]
    class Linear
    {
        public float Get(float x)
        {
            return Coef * x;
        }

        const float K = 0.6f;
        /// <summary>
        /// Gives this term the share of totalDelta that its value holds in total, then moves Coef
        /// 60% of the way to the coefficient that would have produced it. For example, Coef 0.05, x
        /// 10, total 2 and totalDelta 1 give Get 0.5, delta 0.25, target 0.075 and new Coef 0.065.
        /// </summary>
        public void Adjust(float x, float total, float totalDelta)
        {
            var slope = Get(x) / total;
            var delta = totalDelta * slope;
            var coef = (Get(x) + delta) / x;
            Coef = Mathf.Lerp(Coef, coef, K);
        }
        
        public float Coef = 0.05f;
    }

    [Serializable]
    class Pair
    {
        public float Score(int atk, int def)
        {
            return Attack.Get(atk) + Defence.Get(def);
        }

        public Linear Attack = new Linear();
        public Linear Defence = new Linear();
    }

    [Serializable]
    class ChampSet
    {
        const float K = 0.1f;
        public void Adjust(float delta)
        {
            Tier += delta * K;
        }

        public float Score(string target, int atk, int def)
        {
            if (!ByTarget.ContainsKey(target))
            {
                ByTarget.Add(target, new Pair());
            }

            return ByTarget[target].Score(atk, def);
        }

        /// <summary>
        /// Averages every Attack and Defence coefficient; with no targets, or coefficients summing
        /// to exactly zero, it falls back to 0.05.
        /// </summary>
        public float AverCoef
        {
            get
            {
                float coef = 0f;
                foreach (var pair in ByTarget)
                {
                    coef += pair.Value.Attack.Coef + pair.Value.Defence.Coef;
                }

                if (coef == 0) return 0.05f;
                return coef / (Mathf.Max(1, ByTarget.Count) * 2);
            }
        }

        /// <summary>
        /// Tier plus the mean per-coefficient term. For example, two targets at the 0.05 defaults
        /// with atk and def 10 give 2.0 / 4 = 0.5, so 1.5 with Tier 1.
        /// </summary>
        public float GetAllScore(int atk, int def)
        {
            float score = 0;
            foreach (var pair in ByTarget)
            {
                score += pair.Value.Attack.Get(atk) + pair.Value.Defence.Get(def);
            }

            return Tier + score / (Mathf.Max(1, ByTarget.Count) * 2);
        }

        public void Adjust(string target, int atk, int def, float total, float delta)
        {
            if (!ByTarget.ContainsKey(target))
            {
                ByTarget.Add(target, new Pair());
            }

            ByTarget[target].Attack.Adjust(atk, total, delta);
            ByTarget[target].Defence.Adjust(def, total, delta);
        }

        public float Tier = 1f;
        readonly Dictionary<string, Pair> ByTarget = new Dictionary<string, Pair>();
    }
}
