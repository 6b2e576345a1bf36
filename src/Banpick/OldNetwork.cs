/*
 * Keeps an Elo-style rating model for champion lineups in fixed tables of 100, indexed by champion
 * index. A lineup's score averages, per pick, a base tier plus attack and defence terms and a mean
 * teammate-pair term; the two-list form also adds a mean opponent term. Each stat-based term is
 * scaled by a learned weight. Fit compares the actual score margin with the margin the current
 * ratings expect. It then nudges every tier, pair and matchup entry the picks touch, blue by that
 * error and red by its negation. Predict and the GetWeightSum methods only read the tables.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Banpick
{
    public class OldNetwork : IModel, INewNetwork
    {
        #region Constant
        private const float KPair = 20;
        private const float KWeight = 20;
        private const float KStatWeight = 1;
        #endregion

        #region Variable
        /// <summary>
        /// Static, so Fit calls on any instance are serialized, not just calls on this one.
        /// </summary>
        private static object AdjustLock = new object();
        private int AdjustCount = 0;
        public float[] Tiers = new float[100];
        public float[,] Pairs = new float[100, 100];
        public float[,] Enemies = new float[100, 100];
        public float[] AttackWeights = new float[100];
        public float[] DefenceWeights = new float[100];
        public float[,] PairWeights = new float[100, 100];
        public float[,] EnemyWeights = new float[100, 100];
        #endregion

        #region Main
        /// <summary>
        /// Starting values: tiers 1500; attack, defence, pair and enemy weights 10; pair and enemy
        /// values 0.
        /// </summary>
        public OldNetwork()
        {
            for (int i = 0; i < AttackWeights.Length; i ++)
                AttackWeights[i] = 10;
            for (int i = 0; i < DefenceWeights.Length; i++)
                DefenceWeights[i] = 10;
            for (int i = 0; i < Tiers.Length; i++)
                Tiers[i] = 1500;
            for (int i = 0; i < Pairs.GetLength(0); i ++)
            {
                for (int j = 0; j < Pairs.GetLength(1); j++)
                {
                    Pairs[i, j] = 0;
                }
            }
            for (int i = 0; i < Pairs.GetLength(0); i ++)
            {
                for (int j = 0; j < Pairs.GetLength(1); j++)
                {
                    Enemies[i, j] = 0;
                }
            }
            for (int i = 0; i < PairWeights.GetLength(0); i++)
            {
                for (int j = 0; j < PairWeights.GetLength(1); j++)
                {
                    PairWeights[i, j] = 10;
                }
            }
            for (int i = 0; i < PairWeights.GetLength(0); i++)
            {
                for (int j = 0; j < PairWeights.GetLength(1); j++)
                {
                    PairWeights[i, j] = 10;
                }
            }
            for (int i = 0; i < EnemyWeights.GetLength(0); i++)
            {
                for (int j = 0; j < EnemyWeights.GetLength(1); j++)
                {
                    EnemyWeights[i, j] = 10;
                }
            }
        }

        public void Fit(List<PickInfo> bluePick, List<PickInfo> redPick, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            // Skip
        }

        public void Fit(List<PickInfo> bluePick, List<PickInfo> redPick, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            lock (AdjustLock)
            {
                AdjustCount++;
                var blueElo = GetWeightSum(bluePick, redPick);
                var redElo = GetWeightSum(redPick, bluePick);

                var expectedBlueScore = ExpectedWinRate(blueElo, redElo);

                // e.g. expected 0.2 and a 1–0 result give diff 0.8, pushing blue entries up and
                // red entries down.
                var diff = blueScore - redScore - expectedBlueScore;

                foreach (var c in bluePick)
                    AdjustTier(c, diff, blueElo);
                // Red gets -diff, so an error moves the two lineups in opposite directions.
                foreach (var c in redPick)
                    AdjustTier(c, -diff, redElo);

                // Each ordered teammate pair is visited, so (a, b) and (b, a) are updated
                // separately.
                foreach (var c1 in bluePick)
                    foreach (var c2 in bluePick)
                        if (c1 != c2)
                            AdjustPair(c1, c2, diff, blueElo);
                foreach (var c1 in redPick)
                    foreach (var c2 in redPick)
                        if (c1 != c2)
                            AdjustPair(c1, c2, -diff, redElo);

                foreach (var c1 in bluePick)
                    foreach (var c2 in redPick)
                    {
                        // Both directions of each matchup are updated, each from its own side's
                        // sum and sign.
                        AdjustEnemy(c1, c2, diff, blueElo);
                        AdjustEnemy(c2, c1, -diff, redElo);
                    }          
            }
        }

        /// <summary>
        /// Step sizes scale with the entry's share of the team sum, floored at 0.01: e.g. tier
        /// 1500, sum 3000 and w 0.8 give t 0.5 and a rise of 20 × 0.8 × 0.5 = 8.
        /// </summary>
        private void AdjustTier(PickInfo c, float w, float sum)
        {
            // The champion's Exps entry is added to both stats, as in GetNearestTier.
            var attack = c.Cache.Attack + c.Cache.Exps[c.ChampIndex];
            var defence = c.Cache.Defence + c.Cache.Exps[c.ChampIndex];
            var t = Mathf.Max(0.01f, Tiers[c.ChampIndex] / sum);
            Tiers[c.ChampIndex] += 20 * w * t;
            var a = Mathf.Max(0.01f, AttackWeights[c.ChampIndex] * attack / sum);
            var d = Mathf.Max(0.01f, DefenceWeights[c.ChampIndex] * defence / sum);
            AttackWeights[c.ChampIndex] += KStatWeight * w * a;
            DefenceWeights[c.ChampIndex] += KStatWeight * w * d;
        }

        private void AdjustPair(PickInfo c1, PickInfo c2, float w, float sum)
        {
            // Pairs start at 0, so without the 0.01 floor on p the entry could never move.
            var p = Mathf.Max(0.01f, Pairs[c1.ChampIndex, c2.ChampIndex] / sum);
            var s = Mathf.Max(0.01f, PairWeights[c1.ChampIndex, c2.ChampIndex] * c1.Cache.GetStatSum(c1.ChampIndex) / sum);

            Pairs[c1.ChampIndex, c2.ChampIndex] += w * KPair * p;
            PairWeights[c1.ChampIndex, c2.ChampIndex] += KStatWeight * w * s;
        }

        private void AdjustEnemy(PickInfo c1, PickInfo c2, float w, float sum)
        {
            var p = Mathf.Max(0.01f, Enemies[c1.ChampIndex, c2.ChampIndex] / sum);
            // Floored at 0, not 0.01: when the weight times stats is not positive, s is 0 and
            // EnemyWeights stays as it is.
            var s = Mathf.Max(0f, EnemyWeights[c1.ChampIndex, c2.ChampIndex] * c1.Cache.GetStatSum(c1.ChampIndex) / sum);

            Enemies[c1.ChampIndex, c2.ChampIndex] += w * KPair * p;
            EnemyWeights[c1.ChampIndex, c2.ChampIndex] += KStatWeight * w * s;
        }

        public float ExpectedWinRate(float eloA, float eloB)
        {
            // Linear in the gap: 1600 against 1500 gives 0.2, and a gap of 500 gives 1.
            return (eloA - eloB) / 500;
        }

        /// <summary>
        /// Difference of the two sides' sums, each scored against the other; the strategy arguments
        /// are not used.
        /// </summary>
        public float Predict(List<PickInfo> my, List<PickInfo> enemy, Strategy blueStrategy, Strategy redStrategy)
        {
            var blueElo = GetWeightSum(my, enemy);
            var redElo = GetWeightSum(enemy, my);
            return blueElo - redElo;
        }

        /// <summary>
        /// e.g. tier 1500, attack 3 with weight 10 and defence 2 with weight 10 give 1550.
        /// </summary>
        public float GetNearestTier(PickInfo pick)
        {
            var idx = pick.ChampIndex;
            var r = Tiers[idx];
            var attack = pick.Cache.Attack + pick.Cache.Exps[idx];
            var defence = pick.Cache.Defence + pick.Cache.Exps[idx];
            r += attack * AttackWeights[idx];
            r += defence * DefenceWeights[idx];
            return r;
        }

        /// <summary>
        /// Dividing the pair total by max(1, count - 1) gives a lone pick a pair term of 0, and an
        /// empty list scores 0.
        /// </summary>
        public float GetWeightSum(List<PickInfo> picked)
        {
            var r = 0f;
            foreach (var c in picked)
            {
                var champ = GetNearestTier(c);
                var stats = c.Cache.GetStatSum(c.ChampIndex);
                var pairElos = 0f;
                foreach (var pair in picked)
                {
                    if (c != pair)
                    {
                        pairElos += Pairs[c.ChampIndex, pair.ChampIndex]
                            + PairWeights[c.ChampIndex, pair.ChampIndex] * stats;
                    }
                }
                champ += pairElos / Mathf.Max(1, picked.Count - 1);
                r += champ;
            }
            return r / Mathf.Max(picked.Count, 1);
        }

        /// <summary>
        /// With 5 picks a side, each pick averages its pair term over 4 teammates and its opponent
        /// term over 5 enemies; both learned weights count as at least 1 here.
        /// </summary>
        public float GetWeightSum(List<PickInfo> picked, List<PickInfo> enemyPicked)
        {
            var r = 0f;
            foreach (var c in picked)
            {
                var champ = GetNearestTier(c);
                var stats = c.Cache.GetStatSum(c.ChampIndex);
                var pairElos = 0f;
                var enemyElos = 0f;
                foreach (var pair in picked)
                {
                    if (c != pair)
                    {
                        pairElos += Pairs[c.ChampIndex, pair.ChampIndex] 
                            + Mathf.Max(1, PairWeights[c.ChampIndex, pair.ChampIndex]) * stats;
                    }
                }
                foreach (var enemy in enemyPicked)
                {
                    enemyElos += Enemies[c.ChampIndex, enemy.ChampIndex] 
                        + Mathf.Max(1, EnemyWeights[c.ChampIndex, enemy.ChampIndex]) * stats;
                }
                champ += pairElos / Mathf.Max(1, picked.Count - 1);
                champ += enemyElos / Mathf.Max(1, enemyPicked.Count);
                r += champ;
            }
            return r / Mathf.Max(picked.Count, 1);
        }

        public float GetTierValue(string champ)
        {
            // Resolves the name through the global game config; the result is the raw tier,
            // without stat or pair terms.
            var idx = Store.Global.Config.Game.GetChampionIndex(champ);
            return GetTierValue(idx);
        }

        public float GetTierValue(int idx)
        {
            return Tiers[idx];
        }
        #endregion
    }
}
