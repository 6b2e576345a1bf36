/*
 * Learns a linear predictor of the score margin between two lineups over 50 champion indices. It
 * keeps a tier for each champion when we pick it, a tier for each champion when the enemy picks
 * it, and a 50 by 50 matrix of matchup values. Init must run, or Load must copy an initialized
 * network, before predicting or adjusting, because every method indexes the lists directly. After
 * a game, Adjust compares the margin predicted by GetWeightSum with the real one and spreads the
 * error over the tier and pair entries involved. SoftReset halves every learned value toward zero.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using ZeroFormatter;

namespace Banpick
{
    [Serializable]
    [ZeroFormattable]
    public class Network : INewNetwork
    {
        #region Constant

        private const int Count = 50;

        private const float KTierWeight = 0.3f;
        private const float KPairWeight = 0.7f;
        #endregion

        #region Property

        /// <summary>
        /// Index attributes fix the ZeroFormatter serialized layout of these three properties.
        /// </summary>
        [Index(0)]
        public virtual List<float> Tiers { get; set; } = new List<float>();

        [Index(1)]
        public virtual List<float> EnemyTiers { get; set; } = new List<float>();

        [Index(2)]
        public virtual List<List<float>> Antis { get; set; } = new List<List<float>>();
        #endregion

        #region Main

        public Network() { }

        /// <summary>
        /// Copies every list, including each matrix row, so later adjusting of either network
        /// leaves the other untouched.
        /// </summary>
        public void Load(Network network)
        {
            Tiers = new List<float>(network.Tiers);
            EnemyTiers = new List<float>(network.EnemyTiers);
            Antis.Clear();
            for (var i = 0; i < network.Antis.Count; i++)
                Antis.Add(new List<float>(network.Antis[i]));
        }

        /// <summary>
        /// Both branches reduce to the midpoint (from + to) / 2.
        /// </summary>
        private float Soft(float from, float to)
        {
            if(from >= to)
                return to + (from - to) * 0.5f;
            return to - (to - from) * 0.5f;
        }

        public void SoftReset()
        {
            for (int i = 0; i < Count; i++)
                Tiers[i] = Soft(Tiers[i], 0);

            for (int i = 0; i < Count; i++)
                EnemyTiers[i] = Soft(EnemyTiers[i], 0);

            for (int i = 0; i < Count; i++)
                for (int j = 0; j < Count; j++)
                    Antis[i][j] = Soft(Antis[i][j], 0);
        }

        public void Init()
        {
            Tiers.Clear();
            for (int i = 0; i < Count; i++)
                Tiers.Add(0);
            EnemyTiers.Clear();
            for (int i = 0; i < Count; i++)
                EnemyTiers.Add(0);
            Antis.Clear();
            for (int i = 0; i < Count; i++)
            {
                Antis.Add(new List<float>());
                for(int j = 0; j < Count; j ++)
                    Antis[i].Add(0);
            }
        }
        #endregion

        #region Adjust

        private List<PickInfo> GetPick(Game game, TeamType team)
        {
            var result = new List<PickInfo>();
            foreach(var c in game.FindChampions<Champion>(c => c.Team == team))
                result.Add(new PickInfo((AthleteCache)c.Athlete, c.InfoIndex));
            return result;
        }

        public void Adjust(Game game, TeamType my)
        {
            var blue = GetPick(game, TeamType.Blue);
            var red = GetPick(game, TeamType.Red);
            if(my == TeamType.Blue)
                Adjust(blue, red, game.BlueScore, game.RedScore);
            else
                Adjust(red, blue, game.RedScore, game.BlueScore);
        }

        /// <summary>
        /// diff is the prediction error, the actual margin minus the predicted one. Tiers are aimed
        /// at 30% of it and pairs at 70%, each correcting toward that target minus its current sum.
        /// For example, from all zeros with scores 3-1 and three picks a side: diff 2, tWeight 0.6
        /// * 0.15 = 0.09, so 0.03 per pick before the stat factor; pWeight 1.4 * 0.3 = 0.42 over
        /// 18, about 0.023 per pair. An empty side skips its loop, so its division is never
        /// reached.
        /// </summary>
        public void Adjust(List<PickInfo> myPick, List<PickInfo> enemyPick, int myScore, int enemyScore)
        {
            var sum = GetWeightSum(myPick, enemyPick);
            var diff = myScore - enemyScore - sum;
            var tSum = GetTierSum(myPick, enemyPick);
            var tWeight = (diff * KTierWeight - tSum) * KTierWeight * 0.5f;
            foreach (var c in myPick)
                AdjustTier(Tiers, c, tWeight  / myPick.Count);
            foreach (var c in enemyPick)
                AdjustTier(EnemyTiers, c, -tWeight / enemyPick.Count);
            var pSum = GetPairSum(myPick, enemyPick);
            var pWeight = (diff * KPairWeight - pSum) * KTierWeight;
            var pCount = myPick.Count * enemyPick.Count * 2;
            foreach (var c1 in myPick)
                foreach (var c2 in enemyPick)
                    AdjustAnti(c1, c2, pWeight / pCount);
        }

        private void AdjustAnti(PickInfo c1, PickInfo c2, float w)
        {
            Antis[c1.ChampIndex][c2.ChampIndex] += w;
        }

        /// <summary>
        /// Scales the step by 0.5 plus half of (100 - stat sum, at least 1) / 100. A stat sum of 0
        /// gives 1.0, 40 gives 0.8, and 100 or more gives 0.505, so champions the athlete is weaker
        /// on move more.
        /// </summary>
        private void AdjustTier(List<float> tiers, PickInfo c, float w)
        {
            tiers[c.ChampIndex] += w * (0.5f + 0.5f * Mathf.Max(1, 100 - c.Cache.GetStatSum(c.ChampIndex)) / 100);
        }
        #endregion

        #region WeightSum

        public float GetPairSum(List<PickInfo> picked, List<PickInfo> enemyPicked)
        {
            float sum = 0;
            foreach(var c in picked)
                foreach(var e in enemyPicked)
                    sum += Antis[c.ChampIndex][e.ChampIndex];
            return sum;
        }

        /// <summary>
        /// Our Tiers minus the enemy's EnemyTiers; together with GetPairSum this forms the
        /// predicted margin in GetWeightSum.
        /// </summary>
        public float GetTierSum(List<PickInfo> picked, List<PickInfo> enemyPicked)
        {
            float sum = 0;
            foreach (var c in picked)
                sum += Tiers[c.ChampIndex];
            foreach (var c in enemyPicked)
                sum -= EnemyTiers[c.ChampIndex];
            return sum;
        }

        public float GetWeightSum(List<PickInfo> picked, List<PickInfo> enemyPicked)
        {
            return GetTierSum(picked, enemyPicked) + GetPairSum(picked, enemyPicked);
        }
        #endregion

        #region Etc

        public float GetTierValue(int idx)
        {
            return Tiers[idx];
        }
        #endregion
    }
}
