/*
 * Implements a match-outcome predictor as an ensemble. MultiNetwork keeps ten instances of each of
 * five submodel kinds, trains a shuffled subset of each list on every Fit call, and folds each
 * list into one cached model per kind through Merge. Predict and OrderPredict read only those
 * caches and sum their weighted outputs, so Merge must run after any change to the lists before
 * predictions reflect it. The constructor and both Fit overloads end with Merge for this reason.
 * LineModel is a small value type holding a linear function of one stat, with the same
 * update-and-merge pattern.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Banpick
{
    [Serializable]
    public struct LineModel
    {
        private float A;
        private float B;


        /// <summary>
        /// Returns an adjusted copy, so the receiver is unchanged. When stat is nonzero, 10% of
        /// delta goes to the slope, scaled by 1/stat, and 90% goes to the intercept; while A stays
        /// nonnegative, Get(stat) then rises by exactly delta. For example, from A=0, B=0,
        /// Update(2, 1) gives A=0.05 and B=0.9, and Get(2) = 0.05*2 + 0.9 = 1.0.
        /// </summary>
        public LineModel Update(float stat, float delta)
        {
            var l = new LineModel
            {
                A = A,
                B = B
            };
            // A zero stat would divide by zero in the slope term, so the whole delta goes to the
            // intercept instead.
            if (stat == 0)
            {
                l.B += delta;
            }
            else
            {
                l.A += (delta * 0.1f / stat);
                l.B += (delta * 0.9f);
            }
            return l;

        }

        /// <summary>
        /// Combines two lines by adding slopes and intercepts, so Get on the result equals the sum
        /// of both Gets whenever both slopes are nonnegative.
        /// </summary>
        public LineModel Merge(LineModel other)
        {
            return new LineModel
            {
                A = A + other.A,
                B = B + other.B
            };
        }

        /// <summary>
        /// A negative slope is clamped to zero here, which leaves the stored A unchanged.
        /// </summary>
        public float Get(float stat)
        {
            return Mathf.Max(0, A) * stat + B;
        }
    }



    [Serializable]
    public class MultiNetwork : INewNetwork, IModel
    {

        private StatTierModel StatCache;
        private PairModel PairCache;
        private CounterModel CounterCache;
        private StrategyTierModel StrategyCache;
        private PropertyModel PropCache;
        /// <summary>
        /// Counts scored Fit calls since the last partial reset; it returns to zero when it reaches
        /// 500.
        /// </summary>
        private int Count;

        private List<StatTierModel> StatTiers = new List<StatTierModel>();
        private List<PairModel> Pairs = new List<PairModel>();
        private List<CounterModel> Counters = new List<CounterModel>();

        private List<StrategyTierModel> StrategyTiers = new List<StrategyTierModel>();
        private List<PropertyModel> Props = new List<PropertyModel>();


        /// <summary>
        /// Fills each list with ten fresh submodels, then merges them so the caches are non-null
        /// before the first Predict.
        /// </summary>
        public MultiNetwork()
        {
            for (int i = 0; i < 10; i++)
            {
                StatTiers.Add(new StatTierModel());
            }
            for (int i = 0; i < 10; i++)
            {
                Pairs.Add(new PairModel());
            }
            for (int i = 0; i < 10; i++)
            {
                Counters.Add(new CounterModel());
            }

            for (int i = 0; i < 10; i++)
            {
                StrategyTiers.Add(new StrategyTierModel());
            }
            for (int i = 0; i < 10; i++)
            {
                Props.Add(new PropertyModel());
            }

            Merge();

        }

        /// <summary>
        /// Rebuilds every cache from scratch by merging each submodel into a new empty instance.
        /// Starting fresh keeps earlier cache contents from being counted twice.
        /// </summary>
        private void Merge()
        {
            StatCache = new StatTierModel();
            foreach (var s in StatTiers)
            {
                StatCache.Merge(s);

            }

            PairCache = new PairModel();
            foreach (var p in Pairs)
            {
                PairCache.Merge(p);
            }
            CounterCache = new CounterModel();
            foreach (var c in Counters)
            {
                CounterCache.Merge(c);
            }

            StrategyCache = new StrategyTierModel();
            foreach (var s in StrategyTiers)
            {
                StrategyCache.Merge(s);
            }
            PropCache = new PropertyModel();
            foreach (var p in Props)
            {
                PropCache.Merge(p);
            }
        }
        /// <summary>
        /// The weights 0.15, 0.3, 0.45, 0.05 and 0.05 sum to 1, so the result is a weighted average
        /// of the five cached predictions.
        /// </summary>
        public float Predict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            return Predict(StatCache, 0.15f, blue, red, blueStrategy, redStrategy)
                + Predict(PairCache, 0.3f, blue, red, blueStrategy, redStrategy)
                + Predict(CounterCache, 0.45f, blue, red, blueStrategy, redStrategy)
                + Predict(PropCache, 0.05f, blue, red, blueStrategy, redStrategy)
                + Predict(StrategyCache, 0.05f, blue, red, blueStrategy, redStrategy);
        }

        /// <summary>
        /// Uses only the stat, property and strategy caches, with the stat part at full weight; the
        /// pair and counter caches play no part here.
        /// </summary>
        public float OrderPredict(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            return Predict(StatCache, 1f, blue, red, blueStrategy, redStrategy)
                + Predict(PropCache, 0.05f, blue, red, blueStrategy, redStrategy)
                + Predict(StrategyCache, 0.05f, blue, red, blueStrategy, redStrategy);
        }

        private float Predict(IModel model, float weight, List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy)
        {
            return model.Predict(blue, red, blueStrategy, redStrategy) * weight;
        }

        /// <summary>
        /// Reorders the list with Shuffle, then trains the models at the front positions while i
        /// &lt; Count * dropout. This fits a changing random subset on each call, so the ten
        /// instances drift apart.
        /// </summary>
        private void DropoutFit<T>(List<T> models, float dropout, List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy) where T : IModel
        {
            RandomInterfaceExt.Shuffle(new UnityRandom(), models);
            for (int i = 0; i < models.Count * dropout; i++)
            {
                models[i].Fit(blue, red, blueScore, redScore, blueStrategy, redStrategy);
            }
        }
        private void DropoutFit<T>(List<T> models, float dropout, List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float weight) where T : IModel
        {
            RandomInterfaceExt.Shuffle(new UnityRandom(), models);
            for (int i = 0; i < models.Count * dropout; i++)
            {
                models[i].Fit(blue, red, blueStrategy, redStrategy, weight);
            }
        }


        /// <summary>
        /// Replaces a random front share of the list with new untrained instances. With ten models
        /// and 0.5, five are reset.
        /// </summary>
        private void DropoutReset<T>(List<T> models, float dropout) where T : IModel, new()
        {
            RandomInterfaceExt.Shuffle(new UnityRandom(), models);
            for (int i = 0; i < models.Count * dropout; i++)
            {
                models[i] = new T();
            }
        }

        /// <summary>
        /// Weighted training path with no scores. All five lists are trained at the same fraction,
        /// then the caches are rebuilt.
        /// </summary>
        public void Fit(List<PickInfo> blue, List<PickInfo> red, Strategy blueStrategy, Strategy redStrategy, float w)
        {
            DropoutFit(StatTiers, 0.6f, blue, red, blueStrategy, redStrategy, w);
            DropoutFit(Pairs, 0.6f, blue, red, blueStrategy, redStrategy, w);
            DropoutFit(Counters, 0.6f, blue, red, blueStrategy, redStrategy, w);
            DropoutFit(StrategyTiers, 0.6f, blue, red, blueStrategy, redStrategy, w);
            DropoutFit(Props, 0.6f, blue, red, blueStrategy, redStrategy, w);

            Merge();
        }

        public void Fit(List<PickInfo> blue, List<PickInfo> red, int blueScore, int redScore, Strategy blueStrategy, Strategy redStrategy)
        {
            DropoutFit(StatTiers, 0.6f, blue, red, blueScore, redScore, blueStrategy, redStrategy);
            DropoutFit(Pairs, 0.6f, blue, red, blueScore, redScore, blueStrategy, redStrategy);
            DropoutFit(Counters, 0.6f, blue, red, blueScore, redScore, blueStrategy, redStrategy);
            DropoutFit(StrategyTiers, 0.6f, blue, red, blueScore, redScore, blueStrategy, redStrategy);
            DropoutFit(Props, 0.6f, blue, red, blueScore, redScore, blueStrategy, redStrategy);
            // After 500 scored fits, half of every list is reset, so older training fades from the
            // ensemble over time.
            Count++;
            if (Count >= 500)
            {
                DropoutReset(StatTiers, 0.5f);
                DropoutReset(Pairs, 0.5f);
                DropoutReset(Counters, 0.5f);
                DropoutReset(StrategyTiers, 0.5f);
                DropoutReset(Props, 0.5f);
                Count = 0;
            }
            // Merge runs last so the caches include both this fit and any reset.
            Merge();
        }
    }
}
