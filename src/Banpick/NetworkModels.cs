/*
 * Predicts a blue-minus-red score from each side's picks and strategies, and learns it from
 * recorded results. Every model pairs a Predict, which adds blue contributions and subtracts red
 * ones, with a Fit that takes the two scores. That Fit turns the gap between the actual and
 * predicted difference into a weight and passes it to the weighted Fit, which mostly updates the
 * cells Predict reads, with red-side entries taking a negated share. Merge folds another model of
 * the same kind into this one cell by cell. Most cells are LineModels, read with Get and changed
 * with Update at a pick's stat sum, and the returned value is stored back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Banpick
{
    /// <summary>
    /// Keeps one LineModel per champion index, 60 in all, read at the pick's stat sum. The
    /// constructor fills every slot, so Merge, Fit and Predict can index any of them.
    /// </summary>
    [Serializable]
    class StatTierModel : IModel
    {
        public List<LineModel> Tiers = new List<LineModel>(); 
        
        public StatTierModel()
        {
            for (int i = 0; i < 60; i++)
            {
                Tiers.Add(new LineModel());
            }
        }
        
        /// <summary>
        /// Folds each of the other model's 60 tiers into the tier at the same index, storing the
        /// LineModel that Merge returns.
        /// </summary>
        public void Merge(StatTierModel model) {
            for (int i = 0; i < 60; i++)
            {
                Tiers[i] = Tiers[i].Merge(model.Tiers[i]);
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            // Blue 3, red 1 and a prediction of 0.5 give a weight of (2 - 0.5) * 0.3 = 0.45. A
            // prediction equal to the actual difference gives a weight of 0.
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            // Half the weight goes to each side, and a pick's share is proportional to its stat
            // sum over its team's total.
            var loseWeight = weight * 0.5f;
            
            var blueTotal = blue.Sum(b => b.Cache.GetStatSum(b.ChampIndex));
            var redTotal = red.Sum(r => r.Cache.GetStatSum(r.ChampIndex));
            var blueSum = loseWeight;
            var redSum = loseWeight;
            
            for (var i = 0; i < blue.Count; i++)
            {
                var b = blue[i];
                var p = b.Cache.GetStatSum(b.ChampIndex);
                // The last pick takes what is left of blueSum instead of its proportional share,
                // so the shares add up to loseWeight. With loseWeight 1 and stat sums 2, 3, 5, the
                // shares are 0.2, 0.3 and 1 - 0.2 - 0.3 = 0.5. A lone pick gets all of loseWeight
                // without the division.
                var w = i == blue.Count - 1 ? blueSum : (loseWeight * p / blueTotal);
                Tiers[b.ChampIndex] = Tiers[b.ChampIndex].Update(p, w);
            
                blueSum -= w;
            }
            for (var i = 0; i < red.Count; i++)
            {
                var r = red[i];
                var p = r.Cache.GetStatSum(r.ChampIndex);
                var w = i == red.Count - 1 ? redSum : (loseWeight * p / redTotal);
                // Red uses the same split, but the share is passed negated because Predict
                // subtracts red picks.
                Tiers[r.ChampIndex] = Tiers[r.ChampIndex].Update(p, -w);
            
                redSum -= w;
            }
        }

        
        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            float score = 0;
            // Each pick's tier is read at its own stat sum, so the result is positive when the
            // blue tiers outweigh the red ones.
            foreach (var b in blue)
            {
                score += Tiers[b.ChampIndex].Get(b.Cache.GetStatSum(b.ChampIndex));
            }
            foreach (var r in red)
            {
                score -= Tiers[r.ChampIndex].Get(r.Cache.GetStatSum(r.ChampIndex));
            }
            return score;
        }
    }
    
    /// <summary>
    /// Scores ordered pairs of distinct picks on the same team, indexed by their two champion
    /// indexes and read at the sum of their stat sums. Both orders of a pair are visited, so
    /// Pairs[a, b] and Pairs[b, a] are both used.
    /// </summary>
    [Serializable]
    class PairModel : IModel {
        public void Merge(PairModel model) {
            for (var i = 0; i < 50; i++)
            {
                for (var j = 0; j < 50; j++)
                {
                    Pairs[i,j] = Pairs[i,j].Merge(model.Pairs[i, j]);
                }
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            var unitWeight = weight * 0.5f;
            // blueSum counts unordered pairs, n(n-1)/2, but the loop visits n(n-1) ordered pairs,
            // so the shares total twice unitWeight, which is the full weight. With weight 1 and 5
            // picks, the divisor is 10 and there are 20 updates of 0.05. With fewer than two picks
            // no update runs, so a zero divisor is never used.
            var blueSum = blue.Count * (blue.Count - 1) / 2;
            foreach (var inf1 in blue)
            {
                foreach (var inf2 in blue)
                {
                    // Skips pairing a pick with itself.
                    if (inf1 != inf2)
                    {
                        var stat = inf1.Cache.GetStatSum(inf1.ChampIndex) + inf2.Cache.GetStatSum(inf2.ChampIndex);
            
                        Pairs[inf1.ChampIndex, inf2.ChampIndex] = Pairs[inf1.ChampIndex, inf2.ChampIndex].Update(stat, unitWeight / blueSum);
                    }
                }
            }
            var redSum = red.Count * (red.Count - 1) / 2;
            foreach (var inf1 in red)
            {
                foreach (var inf2 in red)
                {
                    if (inf1 != inf2)
                    {
                        var stat = inf1.Cache.GetStatSum(inf1.ChampIndex) + inf2.Cache.GetStatSum(inf2.ChampIndex);
            
                        // The red update divides by redSum.
                        Pairs[inf1.ChampIndex, inf2.ChampIndex] = Pairs[inf1.ChampIndex, inf2.ChampIndex].Update(stat, -unitWeight / redSum);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Fit's loops: each ordered blue pair's cell is added and each ordered red pair's
        /// cell is subtracted.
        /// </summary>
        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            float score = 0f;
            
            foreach (var inf1 in blue)
            {
                foreach (var inf2 in blue)
                {
                    if (inf1 != inf2)
                    {
                        var stat = inf1.Cache.GetStatSum(inf1.ChampIndex) + inf2.Cache.GetStatSum(inf2.ChampIndex);
            
                        score += Pairs[inf1.ChampIndex, inf2.ChampIndex].Get(stat);
                    }
                }
            }
            foreach (var inf1 in red)
            {
                foreach (var inf2 in red)
                {
                    if (inf1 != inf2)
                    {
                        var stat = inf1.Cache.GetStatSum(inf1.ChampIndex) + inf2.Cache.GetStatSum(inf2.ChampIndex);
            
                        score -= Pairs[inf1.ChampIndex, inf2.ChampIndex].Get(stat);
                    }
                }
            }
            
            return score;
        }
        
        public LineModel[,] Pairs = new LineModel[50, 50];
    }


    /// <summary>
    /// Scores blue-against-red matchups, indexed by the two champion indexes and read at the
    /// difference of their stat sums.
    /// </summary>
    [Serializable]
    class CounterModel : IModel
    {
        public void Merge(CounterModel model)
        {
            for (var i = 0; i < 50; i++)
            {
                for (var j = 0; j < 50; j++)
                {
                    Pairs[i, j] = Pairs[i, j].Merge(model.Pairs[i, j]);
                }
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            // The full weight, not half, is split evenly over the blue-by-red matchups, so 5 picks
            // against 5 give 25 shares of weight / 25. An empty side runs no updates.
            var unitWeight = weight;
            var mxcount = blue.Count * red.Count;
            foreach (var b in blue)
            {
                foreach (var r in red)
                {
                    var bs = b.Cache.GetStatSum(b.ChampIndex);
                    var rs = r.Cache.GetStatSum(r.ChampIndex);
                    Pairs[b.ChampIndex, r.ChampIndex] = Pairs[b.ChampIndex, r.ChampIndex].Update(bs - rs, unitWeight / mxcount);
                    // Each matchup also updates the mirrored cell with the stat difference and the
                    // weight negated. That cell is the one Predict reads when the same two
                    // champions meet with sides swapped.
                    Pairs[r.ChampIndex, b.ChampIndex] = Pairs[r.ChampIndex, b.ChampIndex].Update(rs - bs, -unitWeight / mxcount);
                }
            }
        }


        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            float score = 0f;

            foreach (var b in blue)
            {
                foreach (var r in red)
                {
                    score += Pairs[b.ChampIndex, r.ChampIndex].Get(
                            b.Cache.GetStatSum(b.ChampIndex) - r.Cache.GetStatSum(r.ChampIndex)
                        );
                }
            }
            return score;
        }

        public LineModel[,] Pairs = new LineModel[50, 50];
    }

    /// <summary>
    /// Scores each pick against each entry of its HasProp, using the entry as the column index and
    /// reading at the pick's stat sum.
    /// </summary>
    [Serializable]
    class PropertyModel : IModel
    {
        public void Merge(PropertyModel model) {
            for (var i = 0; i < 50; i++)
            {
                for (var j = 0; j < 50; j++)
                {
                    Pairs[i, j] = Pairs[i, j].Merge(model.Pairs[i, j]);
                }
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            var unitWeight = weight * 0.5f;
            
            foreach (var b in blue)
            {
                // Each blue pick gets an equal share of half the weight, split again over its
                // properties. unitWeight 0.5, 5 picks and 2 properties give 0.5 / 5 / 2 = 0.05 per
                // cell. Picks without properties are skipped, and their share is not handed to the
                // others.
                if (b.Cache.HasProp.Count != 0)
                {
                    foreach (var p in b.Cache.HasProp)
                    {
                        var s = b.Cache.GetStatSum(b.ChampIndex);
                        
                        Pairs[b.ChampIndex, p] = Pairs[b.ChampIndex, p].Update(s, unitWeight / blue.Count / b.Cache.HasProp.Count);
                    }
                }
            }
            foreach (var r in red)
            {
                if (r.Cache.HasProp.Count != 0)
                {
                    foreach (var p in r.Cache.HasProp)
                    {
                        var s = r.Cache.GetStatSum(r.ChampIndex);

                        // The red share is divided by red.Count.
                        Pairs[r.ChampIndex, p] = Pairs[r.ChampIndex, p].Update(s, -unitWeight / red.Count / r.Cache.HasProp.Count);
                    }
                }
            }
        }

        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            float score = 0f;
            foreach (var b in blue)
            {
                // A pick with an empty HasProp adds nothing.
                foreach (var p in b.Cache.HasProp)
                {
                    var stat = b.Cache.GetStatSum(b.ChampIndex);
                    score += Pairs[b.ChampIndex, p].Get(stat);
                }
            }
            foreach (var r in red)
            {
                foreach (var p in r.Cache.HasProp)
                {
                    var stat = r.Cache.GetStatSum(r.ChampIndex);
                    score -= Pairs[r.ChampIndex, p].Get(stat);
                }
            }
            
            return score;
        }
        
        public LineModel[,] Pairs = new LineModel[50, 50];
    }

    /// <summary>
    /// Scores each pick against the opposing team's strategy in 9 columns: Timing at 0 to 2, Combo
    /// offset by 3 and Distance offset by 6. This keeps the three components apart while each casts
    /// to 0, 1 or 2.
    /// </summary>
    [Serializable]
    class StrategyTierModel : IModel
    {
        public void Merge(StrategyTierModel model)
        {
            for (var i = 0; i < 50; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    Pairs[i, j] = Pairs[i, j].Merge(model.Pairs[i, j]);
                }
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            // Each pick updates three cells, each by a third of half the weight, and the share is
            // not divided by team size: weight 0.6 gives 0.1 per cell for every pick.
            var unitWeight = weight * 0.5f / 3;

            foreach (var b in blue)
            {
                var stat = b.Cache.GetStatSum(b.ChampIndex);
                // Blue picks are paired with red's strategy, and red picks below with blue's.
                Pairs[b.ChampIndex, (int)redStrategy.Timing] = Pairs[b.ChampIndex, (int)redStrategy.Timing].Update(stat, unitWeight);
                Pairs[b.ChampIndex, (int)redStrategy.Combo + 3] = Pairs[b.ChampIndex, (int)redStrategy.Combo + 3].Update(stat, unitWeight);
                Pairs[b.ChampIndex, (int)redStrategy.Distance + 6] = Pairs[b.ChampIndex, (int)redStrategy.Distance + 6].Update(stat, unitWeight);
            }

            foreach (var r in red)
            {
                var stat = r.Cache.GetStatSum(r.ChampIndex);
                // Red picks are updated with the sign flipped.
                Pairs[r.ChampIndex, (int)blueStrategy.Timing] = Pairs[r.ChampIndex, (int)blueStrategy.Timing].Update(stat, -unitWeight);
                Pairs[r.ChampIndex, (int)blueStrategy.Combo + 3] = Pairs[r.ChampIndex, (int)blueStrategy.Combo + 3].Update(stat, -unitWeight);
                Pairs[r.ChampIndex, (int)blueStrategy.Distance + 6] = Pairs[r.ChampIndex, (int)blueStrategy.Distance + 6].Update(stat, -unitWeight);
            }
        }


        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            float score = 0f;

            foreach (var b in blue)
            {
                var stat = b.Cache.GetStatSum(b.ChampIndex);
                score += Pairs[b.ChampIndex, (int) redStrategy.Timing].Get(stat);
                score += Pairs[b.ChampIndex, (int) redStrategy.Combo + 3].Get(stat);
                score += Pairs[b.ChampIndex, (int) redStrategy.Distance + 6].Get(stat);
            }

            foreach (var r in red)
            {
                var stat = r.Cache.GetStatSum(r.ChampIndex);
                // Red contributions are subtracted.
                score -= Pairs[r.ChampIndex, (int) blueStrategy.Timing].Get(stat);
                score -= Pairs[r.ChampIndex, (int) blueStrategy.Combo + 3].Get(stat);
                score -= Pairs[r.ChampIndex, (int) blueStrategy.Distance + 6].Get(stat);
            }
            return score;
        }

        public LineModel[,] Pairs = new LineModel[50, 9]; 
    }

    /// <summary>
    /// Learns one number for each pairing of blue and red strategy, ignoring the picks. Each
    /// strategy is encoded in base 3 as Timing + Combo * 3 + Distance * 9, so Timing 2, Combo 1,
    /// Distance 0 gives 5. The 27 codes span 0 to 26 when each component is 0 to 2.
    /// </summary>
    [Serializable]
    class StrategyModel : IModel
    {
        public void Merge(StrategyModel model)
        {
            for (var i = 0; i < 27; i++)
            {
                for (var j = 0; j < 27; j++)
                {
                    // Unlike the LineModel tables, merging adds the two values, so merging a model
                    // with an equal cell doubles that cell.
                    Pairs[i, j] += model.Pairs[i, j];
                }
            }
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            var predict = Predict(blue, red, blueStrategy, redStrategy);
            var weight = (blueScore - redScore - predict) * 0.3f;
            Fit(blue, red, blueStrategy, redStrategy, weight);
        }
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight)
        {
            var unitWeight = weight;

            var bi = (int) blueStrategy.Timing + (int) blueStrategy.Combo * 3 + (int) blueStrategy.Distance * 9;
            var ri = (int) redStrategy.Timing + (int) redStrategy.Combo * 3 + (int) redStrategy.Distance * 9;
            // The cell moves by the whole weight. Repeated Fit calls with a blue lead of 2 take it
            // from 0 to 0.6, then by (2 - 0.6) * 0.3 = 0.42 to 1.02, closing 30 percent of the gap
            // each time.
            Pairs[bi, ri] += unitWeight;
        }


        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            var bi = (int) blueStrategy.Timing + (int) blueStrategy.Combo * 3 + (int) blueStrategy.Distance * 9;
            var ri = (int) redStrategy.Timing + (int) redStrategy.Combo * 3 + (int) redStrategy.Distance * 9;
            return Pairs[bi, ri];
        }

        public float[,] Pairs = new float[27, 27]; 
    }
}
